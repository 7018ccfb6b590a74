/*
 * Queues item use with quest tracking and sends gift claims for one gift or all gifts, handing the
 * caller's callback to ActionRequest.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ConsumableRequestHandler {


	#region Do Requests

	private class UseConsumableRequest : ActionRequest.QuestActData{
		public string itemid;
	}
	public static void UseConsumable(string itemID){
		UseConsumableRequest dat = new UseConsumableRequest();
		dat.itemid = itemID;

		QuestChecker.Track("consumable.useconsumable");
		QuestChecker.Filter("item_id", itemID);
		dat.trackquest = QuestBase.GetTrackedQuests();
		// The item id is both the payload and the quest filter, applied before the action is
		// queued.
		QuestChecker.Apply();
		
		ActionRequest.GetInstance().addAction("consumable.useconsumable", dat);
	}

	private class ClaimSingleGiftRequest : ActionRequest.ActData{
		public string collid;
	}
	public static void ClaimSingleGift(string giftID, ActionRequest.RequestCallback callback){
		ClaimSingleGiftRequest dat = new ClaimSingleGiftRequest();
		// The gift id is sent under the key collid.
		dat.collid = giftID;
		
		ActionRequest.GetInstance().requestData("consumable.claimsinglegift", dat, callback);
	}

	public static void ClaimAllGifts(ActionRequest.RequestCallback callback){
		// Sends an empty payload, so the claim covers whatever the server holds for the user.
		ActionRequest.GetInstance().requestData("consumable.claimallgifts", new ActionRequest.ActData(), callback);
	}

	#endregion
}
