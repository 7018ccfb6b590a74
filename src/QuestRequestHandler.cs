/*
 * Static wrappers that build request payloads for quest-related server calls and hand them to
 * ActionRequest, either queued with addAction or sent with requestData or requestSideData and a
 * callback. Several calls first feed QuestChecker an action name and filters, attach tracked quest
 * or routine data, and then call Apply. The quest challenge keeps the caller's callback in a
 * static field and routes the response through OnDoChallengeCompleted, which adds the win filter
 * before passing the result on. Reset clears that stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using DeltaDNA;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class QuestRequestHandler
{
	/// <summary>
	/// Holds one pending quest challenge callback; a second DoQuestChallenge before the response
	/// replaces it.
	/// </summary>
	private static ActionRequest.RequestCallback OnComplete;

	public QuestRequestHandler()
	{
	}

	public static void Reset()
	{
		OnComplete = null;
	}

	public static void ChangeCity(string targetCity)
	{
		var data = new ChangeCityRequest();
		data.targetcity = targetCity;
		
		ActionRequest.GetInstance().addAction("quest.changecity", data);
	}

	public static void ClaimRewards(string questId, ActionRequest.RequestCallback callback)
	{
		var data = new ClaimRewardRequest();
		data.questid = questId;
		// The start time is read before DeleteTrackQuestTime below removes it, so this order is
		// needed to compute the length.
		data.timestart = UtilAnalytics.GetQuestStartTime(questId);
		
		QuestChecker.Track("quest.claimrewards");
		data.trackroutine = QuestRoutine.GetTrackedQuests();

		QuestChecker.Apply();

		UtilAnalytics.DeleteTrackQuestTime(questId);

		int currTime = UtilTime.GetCurrentTimestamp();
		// Example: start 1000 and current time 1600 give a length of 600 in the timestamp's units.
		int mission_time = currTime - (int)data.timestart;

		GameEvent _eventLog = new GameEvent("questCompleted").AddParam("missionID", questId).AddParam("length", mission_time);
		UtilAnalytics.TrackCustomEvent(_eventLog);

		ActionRequest.GetInstance().requestData("quest.claimrewards", data, callback);
	}

	public static void ClaimSponsorReward(ActionRequest.RequestCallback callback)
	{
		ActionRequest.GetInstance().requestData("quest.claimsponsorrewards", null, callback);
	}

	public static void SelectSponsor(string sponsorId, ActionRequest.RequestCallback callback)
	{
		var data = new SelectSponsorRequest();
		data.selected_id = sponsorId;
        Debug.Log(sponsorId);

		ActionRequest.GetInstance().requestData("quest.selectsponsor", data, callback);
	}

	public static void CancelSponsor(ActionRequest.RequestCallback callback)
	{
		ActionRequest.GetInstance().requestData("quest.cancelsponsor", null, callback);
	}

	public static void DoQuestChallenge(string questID, List<BaseChallengeSimulator.ActionData> turnActions, ActionRequest.RequestCallback callback)
	{
		UtilAnalytics.TrackFunnelActionNewUser3("ChallengeQuest");

		var data = new QuestChallengeRequest();
		data.quest_id = questID;
		data.turn_actions = turnActions;
		
		// Tracking starts here and is completed by the Apply in OnDoChallengeCompleted once the
		// win result is known.
		QuestChecker.Track("quest.doquestchallenge");
		QuestBase.FilterID(questID);

		OnComplete = callback;
		ActionRequest.GetInstance().requestSideData("quest.doquestchallenge", data, new ActionRequest.RequestCallback(OnDoChallengeCompleted));
	}

	public static void DoWatchMatch(bool isPersonal)
	{
		var data = new WatchMatchRequest();
		data.personal = isPersonal;

		QuestChecker.Track("quest.watchmatch");
		// The personal flag is passed to the quest filter as the string "yes" or "no".
		QuestChecker.Filter("personal", isPersonal ? "yes" : "no");
		
		data.trackquest = QuestBase.GetTrackedQuests();
		data.trackroutine = QuestRoutine.GetTrackedQuests();

		QuestChecker.Apply();
		
		// The request is queued only when at least one tracked quest or routine exists; otherwise
		// nothing is sent.
		if (data.trackquest.Count > 0 || data.trackroutine.Count > 0)
		{
			ActionRequest.GetInstance().addAction("quest.watchmatch", data);
		}
	}
	public static void CheckCompletedRoutineQuests(ActionRequest.RequestCallback callback)
	{
		ActionRequest.GetInstance().requestData("quest.checkcompletedroutinequests", new ActionRequest.ActData(), callback);
	}

	#region Helpers

	private static void OnDoChallengeCompleted(string type, JObject result)
	{
		// The response must contain a boolean "winresult"; it becomes the "win" or "lose" filter
		// before Apply.
		bool winResult = (bool)result["winresult"];
		
		QuestChecker.Filter("win_result", winResult ? "win" : "lose");
		QuestChecker.Apply();
		
		OnComplete(type, result);
	}

	#endregion

	#region Quest Request Schema

	class ChangeCityRequest : ActionRequest.ActData
	{
		public string targetcity;
	}

	/// <summary>
	/// Derives from QuestActData, which supplies the trackroutine field set in ClaimRewards.
	/// </summary>
	class ClaimRewardRequest : ActionRequest.QuestActData
	{
		public string questid;
		public float timestart;
	}

	public class SelectSponsorRequest : ActionRequest.ActData
	{
		public string selected_id;
	}

	class QuestChallengeRequest : ActionRequest.ActData
	{
		public string quest_id;
		public List<BaseChallengeSimulator.ActionData> turn_actions;
	}

	class WatchMatchRequest : ActionRequest.QuestActData
	{
		public bool personal;
	}

	#endregion
}
