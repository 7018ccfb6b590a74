/*
 * Sends equipment actions to ActionRequest. Equip, remove, sell and repair are queued with
 * addAction. Fuse is sent with requestSideData and completes through a handler. For equip, repair
 * and fuse, quest tracking stages filters from the caller's details before sending. Fuse applies
 * its filters only on a successful reply, using the slot count returned by the server. It parks
 * the caller's callback in the static OnComplete until then, and Reset clears that field.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using DeltaDNA;

public class EquipmentRequestHandler {

	private static ActionRequest.RequestCallback OnComplete;

	public static void Reset(){
		OnComplete = null;
	}


	#region Do Requests

	private class UseEquipmentRequest : ActionRequest.QuestActData{
		public string itemid;
		public string uidx;
	}
	public static void UseEquipment(string itemID, string uidx, string category, int grade){
		UseEquipmentRequest dat = new UseEquipmentRequest();
		dat.itemid = itemID;
		dat.uidx = uidx;

		QuestChecker.Track("equipment.useequipment");
		QuestChecker.Filter("item_id", itemID);
		QuestChecker.Filter("category", category);
		QuestChecker.Filter("grade", grade);
		dat.trackquest = QuestBase.GetTrackedQuests();
		QuestChecker.Apply();
		
		ActionRequest.GetInstance().addAction("equipment.useequipment", dat);
	}

	private class RemoveEquipmentRequest : ActionRequest.ActData{
		public string category;
	}
	public static void RemoveEquipment(string category){
		RemoveEquipmentRequest dat = new RemoveEquipmentRequest();
		dat.category = category;
		
		ActionRequest.GetInstance().addAction("equipment.removeequipment", dat);
	}

	/// <summary>
	/// A private copy of the id pair used by the card handler, serialized with keys cardid and uidx
	/// even though it holds equipment ids here.
	/// </summary>
	private class SkillCardMaterial{
		public string cardid;
		public string uidx;
	}

	private class FuseEquipmentRequest : ActionRequest.QuestActData{
		public string itemid;
		public string uidx;
		public SkillCardMaterial fusemain;
		public List<SkillCardMaterial> fusematerials = new List<SkillCardMaterial>();
	}
	public static void FuseEquipment(string itemID, string uidx, BaseUserSelf.UserCard fuseMain,
		List<BaseUserSelf.UserCard> fuseMaterials, int numUsedSlot, ActionRequest.RequestCallback callback){
		FuseEquipmentRequest dat = new FuseEquipmentRequest();
		dat.itemid = itemID;
		dat.uidx = uidx;
		dat.fusemain = new SkillCardMaterial();
		dat.fusemain.cardid = fuseMain.itemID;
		dat.fusemain.uidx = fuseMain.uidx;
		
		// Each material is appended and then filled at the same index, which lines up because the
		// list starts empty.
		for (int i=0; i<fuseMaterials.Count; i++){
			dat.fusematerials.Add(new SkillCardMaterial());
			dat.fusematerials[i].cardid = fuseMaterials[i].itemID;
			dat.fusematerials[i].uidx = fuseMaterials[i].uidx;
		}

		// The quest filter uses a category derived from the item id rather than one supplied by
		// the caller.
		string itemCategory = UtilGeneral.GetEquipmentCategory(itemID);
		QuestChecker.Track("equipment.fuseequipment");
		QuestChecker.Filter("category", itemCategory);
		dat.trackquest = QuestBase.GetTrackedQuests();

		//track analytics
		GameEvent evt = new GameEvent("fuseEquipments").AddParam("itemName", itemID);
		// The analytics event is sent before the request, so it records attempts whether or not
		// the fusion succeeds.
		UtilAnalytics.TrackCustomEvent(evt);

		OnComplete = callback;
		ActionRequest.GetInstance().requestSideData("equipment.fuseequipment",dat, OnFuseEquipmentCompleted);
	}
	private static void OnFuseEquipmentCompleted(string type, JObject result){
		bool succeed = (bool)result["success"];
		if (succeed){
			// The slot count comes from the reply's equipdata.num_usedslot, so a success reporting
			// 3 sets target_slot to 3.
			int usedSlot = (int)result["equipdata"]["num_usedslot"];
			QuestChecker.Filter("target_slot", usedSlot);
			QuestChecker.Apply();
		}
		else{
			// A failed fusion drops the staged category filter, so it does not count toward
			// quests.
			QuestChecker.Reset();
		}
		
		OnComplete(type, result);
	}

	private class SellEquipmentRequest : ActionRequest.ActData{
		public List<EquipmentMaterial> arrsell = new List<EquipmentMaterial>();
	}
	/// <summary>
	/// Serialized with keys itemid and uidx, unlike the cardid key used for fuse materials.
	/// </summary>
	private class EquipmentMaterial{
		public string itemid;
		public string uidx;
	}
	public static void SellEquipments(List<BaseUserSelf.UserEquipment> equipments){
		SellEquipmentRequest dat = new SellEquipmentRequest();
		for (int i=0; i<equipments.Count; i++){
			dat.arrsell.Add(new EquipmentMaterial());
			dat.arrsell[i].itemid = equipments[i].itemID;
			dat.arrsell[i].uidx = equipments[i].uidx;
		}
		
		ActionRequest.GetInstance().addAction("equipment.sellequipments", dat);
	}

	public static void RepairEquipment(string itemID, string uidx, string category, int repairAmount){
		// Reuses the equip payload shape, item id plus uidx, under a different action name.
		UseEquipmentRequest dat = new UseEquipmentRequest();
		dat.itemid = itemID;
		dat.uidx = uidx;

		QuestChecker.Track("equipment.repairequipment");
		QuestChecker.Filter("category", category);
		// repairAmount is used only as the durability quest filter and is not sent in the payload.
		QuestChecker.Filter("durability", repairAmount);
		dat.trackquest = QuestBase.GetTrackedQuests();
		QuestChecker.Apply();

		ActionRequest.GetInstance().addAction("equipment.repairequipment", dat);
	}

	#endregion
}
