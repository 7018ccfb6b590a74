/// <summary>
/// A bundle of rewards, e.g. {"exp":0,"cash":100,"gold":0,"reputation":0,"tokens":[{"itemId":"t1",
/// "amount":2}],"consumables":[],"cards":[{"itemId":"c1","level":1}],"equipments":[{"itemId":"e1",
/// "grade":1}]}. The arrays start empty, so a payload that leaves one out still reads as none.
/// </summary>
public class BaseReward
{
	public int exp;
	public int cash;
	public int gold;
	public int reputation;
	public ItemReward[] tokens = new ItemReward[0];
	public ItemReward[] consumables = new ItemReward[0];
	public CardReward[] cards = new CardReward[0];
	public EquipmentReward[] equipments = new EquipmentReward[0];

	public class ItemReward
	{
		public string itemId;
		public int amount;
	}

	public class CardReward
	{
		public string itemId;
		public int level;
	}

	public class EquipmentReward
	{
		public string itemId;
		public int grade;
	}
}
