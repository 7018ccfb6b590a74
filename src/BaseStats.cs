/// <summary>
/// A player's stats, one int per stat code. The JSON keys are the codes themselves, e.g.
/// {"aer":1,"con":1,"drb":1,...}. The indexer reads and writes a stat by its code in StatString.
/// </summary>
public class BaseStats
{
	public static readonly string[] StatString = { "aer", "con", "drb", "han", "mar", "pas", "phy", "rfx", "sho", "spc", "spd", "tac" };

	public int aer;
	public int con;
	public int drb;
	public int han;
	public int mar;
	public int pas;
	public int phy;
	public int rfx;
	public int sho;
	public int spc;
	public int spd;
	public int tac;

	public BaseStats()
	{
	}

	/// <summary>
	/// Copies every stat, so later changes to either object leave the other as it is.
	/// </summary>
	public BaseStats(BaseStats source)
	{
		foreach (string stat in StatString)
		{
			this[stat] = source[stat];
		}
	}

	/// <summary>
	/// An unknown code throws KeyNotFoundException.
	/// </summary>
	public int this[string stat]
	{
		get
		{
			switch (stat)
			{
			case "aer": return aer;
			case "con": return con;
			case "drb": return drb;
			case "han": return han;
			case "mar": return mar;
			case "pas": return pas;
			case "phy": return phy;
			case "rfx": return rfx;
			case "sho": return sho;
			case "spc": return spc;
			case "spd": return spd;
			case "tac": return tac;
			}
			throw new System.Collections.Generic.KeyNotFoundException(stat);
		}
		set
		{
			switch (stat)
			{
			case "aer": aer = value; break;
			case "con": con = value; break;
			case "drb": drb = value; break;
			case "han": han = value; break;
			case "mar": mar = value; break;
			case "pas": pas = value; break;
			case "phy": phy = value; break;
			case "rfx": rfx = value; break;
			case "sho": sho = value; break;
			case "spc": spc = value; break;
			case "spd": spd = value; break;
			case "tac": tac = value; break;
			default: throw new System.Collections.Generic.KeyNotFoundException(stat);
			}
		}
	}

	/// <summary>
	/// Stat-by-stat sum in a new object; neither operand changes.
	/// </summary>
	public static BaseStats operator +(BaseStats a, BaseStats b)
	{
		BaseStats sum = new BaseStats(a);
		foreach (string stat in StatString)
		{
			sum[stat] += b[stat];
		}
		return sum;
	}
}
