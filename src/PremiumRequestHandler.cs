/// <summary>
/// Sends purchase, refill and sports-lab actions through the ActionRequest singleton. The refill
/// methods queue a bare action name with addAction; the rest fill a payload and pass a callback.
/// BuyShopEquipments and UseSportsLab also describe the action to QuestChecker and copy the tracked
/// quest list into the payload before sending.
/// </summary>
public class PremiumRequestHandler
{
	private class UseSportsLabRequest : ActionRequest.QuestActData
	{
		public string machine;
		public int usecount;
	}
	
	private class BuyShopEquipmentsRequest : ActionRequest.QuestActData
	{
		public string contentid;
		public string itemid;
	}
	
	private class BuyLimitedPackageRequest : ActionRequest.ActData
	{
		public string packageId;
	}

	private class DoTransactionIAPRequest : ActionRequest.ActData
	{
		public IAPController.PurchaseData purchaseData;
	}

	private class BuyCashRequest : ActionRequest.ActData
	{
		public string productId;
	}

	public static void RefillEnergy ()
	{
		// No payload and no callback: the action name is all that is queued.
		ActionRequest.GetInstance().addAction("premium.refillenergy");
	}
	
	public static void RefillCondition ()
	{
		ActionRequest.GetInstance().addAction("premium.refillcondition");
	}
	
	public static void RefillInjury ()
	{
		ActionRequest.GetInstance().addAction("premium.refillinjury");
	}
	
	public static void BuyShopEquipments (string contentID, string itemID, int grade, ActionRequest.RequestCallback cback)
	{
		BuyShopEquipmentsRequest reqData = new BuyShopEquipmentsRequest();
		reqData.contentid = contentID;
		reqData.itemid = itemID;
		
		// The equipment is looked up only to read equipLvl for the quest filter; the payload
		// carries just contentID and itemID.
		BaseSystemEquipment equipment = SystemEquipment.GetInstance().getEquipmentById(itemID);
		string category = UtilGeneral.GetEquipmentCategory(itemID);
		
		// Track and the filters come before GetTrackedQuests is read; grade is used only as a
		// filter and is not sent.
		QuestChecker.Track("premium.buyshopequipments");
		QuestChecker.Filter("category", category);
		QuestChecker.Filter("grade", grade);
		QuestChecker.Filter("item_id", itemID);
		QuestChecker.Filter("equiplevel", equipment.equipLvl);
		
		reqData.trackquest = QuestBase.GetTrackedQuests();
		
		ActionRequest.GetInstance().requestData("premium.buyshopequipments", reqData, cback);
	}
	
	public static void BuyLimitedPackage (string packageId, ActionRequest.RequestCallback callback)
	{
		BuyLimitedPackageRequest reqData = new BuyLimitedPackageRequest();
		reqData.packageId = packageId;
		
		ActionRequest.GetInstance().requestData("premium.buylimitedpackage", reqData, callback);
	}

	public static void DoTransactionIAP (IAPController.PurchaseData purchaseData, ActionRequest.RequestCallback callback)
	{
		DoTransactionIAPRequest reqData = new DoTransactionIAPRequest();
		reqData.purchaseData = purchaseData;

		ActionRequest.GetInstance().requestData("premium.dotransactioniap", reqData, callback);
	}

	public static void BuyCash (string productId, ActionRequest.RequestCallback cback)
	{
		BuyCashRequest reqData = new BuyCashRequest();
		reqData.productId = productId;

		ActionRequest.GetInstance().requestData("premium.buycash", reqData, cback);
	}

	/// <summary>
	/// category and isPremium only feed the quest filters, with isPremium turned into "yes" or
	/// "no"; only machine and useCount go in the payload.
	/// </summary>
	public static void UseSportsLab (string machine, string category, bool isPremium, int useCount, ActionRequest.RequestCallback callback)
	{
		UseSportsLabRequest reqData = new UseSportsLabRequest();
		reqData.machine = machine;
		reqData.usecount = useCount;
		
		QuestChecker.Track("premium.usesportslab");
		QuestChecker.Filter("category", category);
		QuestChecker.Filter("premium", (isPremium == false)? "no" : "yes");

		// Both tracked lists are copied before Apply runs, and the request goes out as side data
		// after that.
		reqData.trackquest = QuestBase.GetTrackedQuests();
		reqData.trackroutine = QuestRoutine.GetTrackedQuests();
		QuestChecker.Apply();
		
		ActionRequest.GetInstance().requestSideData("premium.usesportslab", reqData, callback);
	}
}
