/*
 * Sends PvP challenge requests through ActionRequest. The list and log lookups pass the caller's
 * callback straight through. DoChallenge stages quest filters, stores the callback in the static
 * OnComplete, and sends. When the reply arrives, its win flag drives the quest filter, a tutorial
 * goal, an analytics event and, on a win, an achievement. After that, the stored callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using DeltaDNA;

public class ChallengeRequestHandler {

	private static ActionRequest.RequestCallback OnComplete;

	public static void Reset(){
		OnComplete = null;
	}
	

	#region Get Requests

	public static void GetChallengeList(ActionRequest.RequestCallback callback){
		ActionRequest.GetInstance().requestSideData("challenge.getchallengelist", new ActionRequest.ActData(), callback);
	}

	public static void GetChallengeLogs(ActionRequest.RequestCallback callback){
		ActionRequest.GetInstance().requestSideData("challenge.getchallengelogs", new ActionRequest.ActData(), callback);
	}

	#endregion



	#region Do Requests

	/// <summary>
	/// turn_actions is sent as the caller's list object, so building the payload does not copy it.
	/// </summary>
	private class DoChallengeRequest : ActionRequest.QuestActData{
		public string opponent_id;
		public List<BaseChallengeSimulator.ActionData> turn_actions;
	}
	public static void DoChallenge(string oppID, string challengeType, List<BaseChallengeSimulator.ActionData> turnActions,
		ActionRequest.RequestCallback callback){
		DoChallengeRequest dat = new DoChallengeRequest();
		dat.opponent_id = oppID;
		dat.turn_actions = turnActions;

		QuestChecker.Track("challenge.dochallenge");
		QuestChecker.Filter("challenge", challengeType);
		dat.trackquest = QuestBase.GetTrackedQuests();
		dat.trackroutine = QuestRoutine.GetTrackedQuests();

		OnComplete = callback;
		ActionRequest.GetInstance().requestSideData("challenge.dochallenge", dat, OnDoChallengeCompleted);
	}
	private static void OnDoChallengeCompleted(string type, JObject result){
		// The reply must include a boolean winresult and a string challengecode, both read before
		// the caller is notified.
		bool win = (bool)result["winresult"];

		QuestChecker.Filter("win_result", (win == false)? "lose" : "win");
		QuestChecker.Apply();

		//track tutorial quest step
		UserPersistence.GetInstance().tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_DO_CHALLENGE_PVP);

		//Track Analytics
		GameEvent evt = new GameEvent("challengePVP").AddParam("itemName", (string)result["challengecode"]).AddParam("win", win);
		// The analytics event is sent for wins and losses alike and carries the win flag as a
		// parameter.
		UtilAnalytics.TrackCustomEvent(evt);


		if (win){
			UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.NEW_KID_ON_THE_BLOCK);
		}

		// The caller's callback runs only after quest, tutorial, analytics and achievement updates
		// have been made.
		OnComplete(type, result);
	}

	private class SetChallengeRequest :ActionRequest.ActData{
		public string settype;
	}
	public static void SetChallengeType(string setType){
		SetChallengeRequest dat = new SetChallengeRequest();
		// The value is sent as given, with no check against the listed types.
		dat.settype = setType;	// "pvp", "cup", "league"
		
		ActionRequest.GetInstance().addAction("challenge.setchallengetype", dat);
	}

	public static void RefreshPlayersData(ActionRequest.RequestCallback callback){
		ActionRequest.GetInstance().requestData("challenge.refreshplayersdata", new ActionRequest.ActData(), callback);
	}

	#endregion
}
