/// <summary>
/// The equipment shop's current content, the "contentData" of the shop payload: {"contentID":"..."}.
/// Its discounts come beside it as "evtDiscounts": [{"discType":"all","discVal":10,"itemID":"",
/// "timeStart":0,"timeEnd":0}].
/// </summary>
public class BaseShopEquipmentsData
{
	public string contentID;

	/// <summary>
	/// discType is "all", "cash", "gold" or "specific" (itemID only); discVal is a percentage, and
	/// timeStart and timeEnd are inclusive timestamps.
	/// </summary>
	public class EventDiscountsData
	{
		public string discType;
		public int discVal;
		public string itemID;
		public int timeStart;
		public int timeEnd;
	}
}
