/// <summary>
/// A card's play style: one int per type in PlaystyleString, e.g. {"pos":1,"agr":0,"pat":-1,...}.
/// Active cards add up; the sign of a total picks the option: below 0 the first, 0 the middle
/// (the default) and above 0 the last.
/// </summary>
public class BasePlaystyle
{
	public static readonly string[] PlaystyleString = { "pos", "agr", "pat", "tck", "mnd", "otb" };

	/// <summary>
	/// Option codes per type, in PlaystyleString order, used in sprite names and the
	/// ConstLocalization.PLAYSTYLE_NAME key.
	/// </summary>
	public static readonly string[][] PlaystyleOption = {
		new string[] { "def", "bal", "atk" },
		new string[] { "low", "mid", "high" },
		new string[] { "short", "mixed", "long" },
		new string[] { "stand", "normal", "slide" },
		new string[] { "calm", "normal", "fierce" },
		new string[] { "hold", "normal", "run" }
	};

	public int pos;
	public int agr;
	public int pat;
	public int tck;
	public int mnd;
	public int otb;

	public BasePlaystyle()
	{
	}

	public BasePlaystyle(BasePlaystyle source)
	{
		foreach (string type in PlaystyleString)
		{
			this[type] = source[type];
		}
	}

	/// <summary>
	/// An unknown type throws KeyNotFoundException.
	/// </summary>
	public int this[string type]
	{
		get
		{
			switch (type)
			{
			case "pos": return pos;
			case "agr": return agr;
			case "pat": return pat;
			case "tck": return tck;
			case "mnd": return mnd;
			case "otb": return otb;
			}
			throw new System.Collections.Generic.KeyNotFoundException(type);
		}
		set
		{
			switch (type)
			{
			case "pos": pos = value; break;
			case "agr": agr = value; break;
			case "pat": pat = value; break;
			case "tck": tck = value; break;
			case "mnd": mnd = value; break;
			case "otb": otb = value; break;
			default: throw new System.Collections.Generic.KeyNotFoundException(type);
			}
		}
	}

	/// <summary>
	/// Index into PlaystyleOption for each type: 0 for a negative value, 1 for 0, 2 for a positive
	/// one.
	/// </summary>
	public int[] getCurrentPlaystyleIndex()
	{
		int[] indexes = new int[PlaystyleString.Length];
		for (int i = 0; i < PlaystyleString.Length; i++)
		{
			indexes[i] = System.Math.Sign(this[PlaystyleString[i]]) + 1;
		}
		return indexes;
	}

	/// <summary>
	/// Localized name of the current option of each type.
	/// </summary>
	public string[] getCurrentPlaystyleName()
	{
		int[] indexes = getCurrentPlaystyleIndex();
		string[] names = new string[PlaystyleString.Length];
		for (int i = 0; i < PlaystyleString.Length; i++)
		{
			names[i] = Localization.Get(string.Format(ConstLocalization.PLAYSTYLE_NAME, PlaystyleString[i], PlaystyleOption[i][indexes[i]]));
		}
		return names;
	}

	public static BasePlaystyle operator +(BasePlaystyle a, BasePlaystyle b)
	{
		BasePlaystyle sum = new BasePlaystyle(a);
		foreach (string type in PlaystyleString)
		{
			sum[type] += b[type];
		}
		return sum;
	}
}
