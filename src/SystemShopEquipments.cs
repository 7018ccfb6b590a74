/*
 * Keeps the equipment shop content and a list of timed event discounts. The sync method reads both
 * from the contentData and evtDiscounts fields of one JSON object. getDiscount picks the discount
 * that applies right now to a given item.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemShopEquipments
{
	private static SystemShopEquipments Instance;
	
	private BaseShopEquipmentsData equipmentShopData;
    private List<BaseShopEquipmentsData.EventDiscountsData> equipmentDiscounts;

	public SystemShopEquipments ()
	{
        equipmentShopData = new BaseShopEquipmentsData();
        equipmentDiscounts = new List<BaseShopEquipmentsData.EventDiscountsData>();
	}
	
	public static SystemShopEquipments GetInstance()
	{
		if (Instance == null)
		{
			Instance = new SystemShopEquipments();
		}
		
		return Instance;
	}
	
	public static void Destroy()
	{
		Instance = null;
	}
	
	public void syncSystemShopWithJSON(JToken jsondata)
	{
        equipmentShopData = jsondata["contentData"].ToObject<BaseShopEquipmentsData>();
        equipmentDiscounts = jsondata["evtDiscounts"].ToObject<List<BaseShopEquipmentsData.EventDiscountsData>>();
	}
	
	public BaseShopEquipmentsData getSystemShopEquip()
	{
        return equipmentShopData;
	}

    /// <summary>
    /// Returns the discVal of the first active discount, in list order, whose type fits. all always
    /// fits, cash fits only when isPremium is false, gold fits only when it is true, and specific
    /// fits only an equal itemID. If no discount fits, the result is 0.
    /// </summary>
    public int getDiscount(string itemID, bool isPremium)
    {
        int currentTime = UtilTime.GetCurrentTimestamp();
        foreach (BaseShopEquipmentsData.EventDiscountsData discountsData in equipmentDiscounts)
        {
            // The window is inclusive at both ends: with timeStart 100 and timeEnd 200, a current
            // time of 200 still applies.
            if(discountsData.timeStart <= currentTime && discountsData.timeEnd >= currentTime) {
                if (discountsData.discType == "all" ||
                    (discountsData.discType == "cash" && !isPremium) ||
                    (discountsData.discType == "gold" && isPremium) ||
                    (discountsData.discType == "specific" && discountsData.itemID == itemID))
                {
                    return discountsData.discVal;
                }
            }
        }

        return 0;
    }
}
