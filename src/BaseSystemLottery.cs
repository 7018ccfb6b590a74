/// <summary>
/// One sports lab machine of confLottery.machineList: {"machine":"...","category":"cards",
/// "costType":"gold","costID":"","costQty":10,"info":"...","isNew":false,"texName":"..."}.
/// costType is "gold" or "token"; costID names the token for the token type.
/// </summary>
public class BaseSystemLottery
{
	public string machine;
	public string category;
	public string costType;
	public string costID;
	public int costQty;
	public string info;
	public bool isNew;
	public string texName;
}
