/*
 * Builds card requests (use, level up, evolve, sell, expand capacity, unlock slot) and passes them
 * to the ActionRequest singleton. Some are queued with addAction and others are sent with
 * requestSideData and a completion handler. Quest tracking follows one order: Track names the
 * action, Filter adds conditions, the tracked quest lists are copied onto the payload, and Apply
 * commits. Level-up and evolve defer Apply until the server reply, so their filters can come from
 * the response. Those two park the caller's callback in the shared static OnComplete until their
 * handler runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class CardRequestHandler {

	/// <summary>
	/// Holds one callback at a time for the level-up and evolve handlers, so the most recent
	/// caller's callback is the one invoked; Reset clears it.
	/// </summary>
	private static ActionRequest.RequestCallback OnComplete;

	public static void Reset(){
		OnComplete = null;
	}


	#region Do Requests

	private class UseSkillCardRequest : ActionRequest.QuestActData{
		public string cardid;
		public string uidx;
	}
	public static void UseSkillCard(string cardID, string uidx, int level, int rank){
		// Fire-and-forget: no callback is kept, and quest filters are applied before the action is
		// queued rather than after a reply.
		UseSkillCardRequest dat = new UseSkillCardRequest();
		dat.cardid = cardID;
		dat.uidx = uidx;
		
		QuestChecker.Track("card.useskillcard");
		QuestChecker.Filter("item_id", cardID);
		QuestChecker.Filter("level", level);
		QuestChecker.Filter("rank", rank);
		dat.trackquest = QuestBase.GetTrackedQuests();
		dat.trackroutine = QuestRoutine.GetTrackedQuests();
		QuestChecker.Apply();
		
		ActionRequest.GetInstance().addAction("card.useskillcard", dat);
	}

	private class SkillCardMaterial{
		public string cardid;
		public string uidx;
	}

	private class AddCardExpRequest : ActionRequest.QuestActData{
		public string cardid;
		public string uidx;
		public List<SkillCardMaterial> materials = new List<SkillCardMaterial>();
	}
	public static void AddCardExp(string cardID, string uidx, List<BaseUserSelf.UserCard> materials,
		ActionRequest.RequestCallback callback){
		AddCardExpRequest dat = new AddCardExpRequest();
		dat.cardid = cardID;
		dat.uidx = uidx;
		// The list starts empty, so the element added at step i is always at index i; two
		// materials give two entries holding itemID and uidx.
		for (int i=0; i<materials.Count; i++){
			dat.materials.Add(new SkillCardMaterial());
			dat.materials[i].cardid = materials[i].itemID;
			dat.materials[i].uidx = materials[i].uidx;
		}
		
		QuestChecker.Track("card.addcardexp");
		dat.trackquest = QuestBase.GetTrackedQuests();
		dat.trackroutine = QuestRoutine.GetTrackedQuests();

		OnComplete = callback;
		ActionRequest.GetInstance().requestSideData("card.addcardexp", dat, OnAddCardExpCompleted);
	}
	private static void OnAddCardExpCompleted(string type, JObject result){
		// The reply must carry maxlevel and lvlup, or these casts fail before the caller's
		// callback runs.
		bool max = (bool)result["maxlevel"];
		int lvl = (int)result["lvlup"];
		// For example, lvlup 2 gives is_lvlup "yes" and lvlupcount 2, while lvlup 0 gives "no" and
		// count 0.
		bool up = (lvl > 0)? true : false;
		
		QuestChecker.Filter("to_maxlvl", (max == false)? "no" : "yes");
		QuestChecker.Filter("is_lvlup", (up == false)? "no" : "yes");
		QuestChecker.Filter("lvlupcount", lvl);
		QuestChecker.Apply();
		
		OnComplete(type, result);
	}
	private class EvolveCardRequest : ActionRequest.QuestActData{
		public string cardid;
		public string uidx;
		public List<SkillCardMaterial> materials = new List<SkillCardMaterial>();
	}
	public static void DoEvolveCard(string cardID, string uidx, List<BaseUserSelf.UserCard> materials,
		ActionRequest.RequestCallback callback){
		EvolveCardRequest dat = new EvolveCardRequest();
		dat.cardid = cardID;
		dat.uidx = uidx;
		for (int i=0; i<materials.Count; i++){
			dat.materials.Add(new SkillCardMaterial());
			dat.materials[i].cardid = materials[i].itemID;
			dat.materials[i].uidx = materials[i].uidx;
		}
		
		// Only trackquest is filled here, and the item filter is staged now but applied only on
		// success in the completion handler.
		QuestChecker.Track("card.doevolvecard");
		QuestChecker.Filter("item_id", cardID);
		dat.trackquest = QuestBase.GetTrackedQuests();
		
		OnComplete = callback;
		ActionRequest.GetInstance().requestSideData("card.doevolvecard", dat, OnDoEvolveCardComplete);
	}
	private static void OnDoEvolveCardComplete(string type, JObject result){
		bool succeed = (bool)result["success"];
		// A failed evolve discards the staged filters through Reset, so the tracked action never
		// counts toward quests.
		if (succeed){
			int rank = (int)result["newcard"]["rank"];
			QuestChecker.Filter("get_rank", rank);
			QuestChecker.Apply();
		}
		else{
			QuestChecker.Reset();
		}
		
		OnComplete(type, result);
	}

	/// <summary>
	/// Derives from plain ActData, so selling carries no quest tracking fields.
	/// </summary>
	private class SellCardRequest : ActionRequest.ActData{
		public List<SkillCardMaterial> arrsell = new List<SkillCardMaterial>();
	}
	public static void SellCards(List<BaseUserSelf.UserCard> cards){
		SellCardRequest dat = new SellCardRequest();
		for (int i=0; i<cards.Count; i++){
			dat.arrsell.Add(new SkillCardMaterial());
			dat.arrsell[i].cardid = cards[i].itemID;
			dat.arrsell[i].uidx = cards[i].uidx;
		}
		
		ActionRequest.GetInstance().addAction("card.sellcards", dat);
	}

	public static void ExpandMaxCardQty(){
		ActionRequest.GetInstance().addAction("card.expandmaxcardqty");
	}

	public static void UnlockCardSlot(){
		ActionRequest.GetInstance().addAction("card.unlockcardslot");
	}


	#endregion
}
