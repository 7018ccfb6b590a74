/// <summary>
/// One entry of the startup content's "gameequipments" list: {"itemID":"...","name":"...",
/// "description":"...","category":"...","bgID":"...","premium":false,"equipLvl":1,"price":100,
/// "stats":{...},"skill":{"code":"...","level":1}}. equipLvl and price are the base values; the
/// grade methods apply confEquipments.gradeMod, whose lists are indexed by grade.
/// </summary>
public class BaseSystemEquipment
{
	public string itemID;
	public string name;
	public string description;
	public string category;
	public string bgID;
	/// <summary>
	/// Premium equipment is priced in gold, the rest in cash.
	/// </summary>
	public bool premium;
	public int equipLvl;
	public int price;
	public BaseStats stats;
	public SkillData skill;

	public class SkillData
	{
		public string code;
		public int level;
	}

	private static BaseSystemConfig.ConfigEquipmentGrade GradeMod
	{
		get { return SystemConfig.GetInstance().config.confEquipments.gradeMod; }
	}

	/// <summary>
	/// The base level raised by the grade's equipLvl.
	/// </summary>
	public int getEquipLevelFromGrade(int grade)
	{
		return equipLvl + GradeMod.equipLvl[grade];
	}

	public int getNumSlotsFromGrade(int grade)
	{
		return GradeMod.numSlots[grade];
	}

	public int getDurabilityFromGrade(int grade)
	{
		return GradeMod.durability[grade];
	}

	/// <summary>
	/// The base price times the grade's multiplier, rounded up: price 100 with 1.5 gives 150.
	/// </summary>
	public int getBuyPriceFromGrade(int grade)
	{
		return (int)System.Math.Ceiling(price * GradeMod.buyPrice[grade]);
	}

	/// <summary>
	/// The base price times the grade's sell multiplier, rounded down.
	/// </summary>
	public int getSellPriceFromGrade(int grade)
	{
		return (int)System.Math.Floor(price * GradeMod.sellPrice[grade]);
	}
}
