/*
 * Wraps the club actions in request payloads and forwards them to ActionRequest. Contract,
 * negotiation, club data, fixtures, hub, pre-match and lineup requests mostly hand the caller's
 * callback straight to requestData or requestSideData. Negotiation, shirt number and news reading
 * are queued with addAction and return nothing. The raise-salary request is the one that waits on
 * the reply: it parks the callback in the static OnComplete and applies its quest filter from the
 * server's answer before notifying the caller. Reset clears that field.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class ClubRequestHandler {

	/// <summary>
	/// Used only by the raise-salary flow; a newer call replaces any callback still waiting.
	/// </summary>
	private static ActionRequest.RequestCallback OnComplete;

	public static void Reset(){
		OnComplete = null;
	}


	#region Get Requests

	public static void GetContractOffers(ActionRequest.RequestCallback callback){
		ActionRequest.GetInstance().requestSideData("club.getcontractoffers", new ActionRequest.ActData(), callback);
	}
	
	#endregion



	#region Do Requests

	private class NegotiateSalaryRequest :ActionRequest.ActData{
		public string clubid;
		/// <summary>
		/// The caller's list is sent as is, so its contents and order are up to the caller.
		/// </summary>
		public List<int> randresults;
	}
	public static void DoNegotiateSalary(string clubID, List<int> randResults){
		NegotiateSalaryRequest dat = new NegotiateSalaryRequest();
		dat.clubid = clubID;
		dat.randresults = randResults;
		
		// No callback is involved, so the result of the negotiation is not reported back here.
		ActionRequest.GetInstance().addAction("club.donegotiatesalary", dat);
	}
	
	private class SignContractNewClubRequest :ActionRequest.ActData{
		public string contracttype;
		public string clubid;
	}
	public static void DoSignContractNewClub(string contractType, string clubID,
		ActionRequest.RequestCallback callback){
		SignContractNewClubRequest dat = new SignContractNewClubRequest();
		dat.contracttype = contractType;
		dat.clubid = clubID;

		ActionRequest.GetInstance().requestData("club.dosigncontractnewclub", dat, callback);
	}

	private class SignContractRaiseSalaryRequest :ActionRequest.QuestActData{
		public string clubid;
	}
	public static void DoSignContractRaiseSalary(string clubID, ActionRequest.RequestCallback callback){
		SignContractRaiseSalaryRequest dat = new SignContractRaiseSalaryRequest();
		dat.clubid = clubID;

		// The quest filter is not set here because it depends on the israised flag in the reply.
		QuestChecker.Track("club.dosigncontractraisesalary");
		dat.trackquest = QuestBase.GetTrackedQuests();
		
		OnComplete = callback;
		ActionRequest.GetInstance().requestData("club.dosigncontractraisesalary", dat, OnDoRaiseSalaryCompleted);
	}
	private static void OnDoRaiseSalaryCompleted(string type, JObject result){
		// The reply must contain a boolean israised; for example, false is passed as the "raised"
		// filter and Apply still runs.
		bool israised = (bool)result["israised"];
		QuestChecker.Filter("raised", israised);
		QuestChecker.Apply();
		
		OnComplete(type, result);
	}

	private class GetDataClubRequest :ActionRequest.ActData{
		public List<string> clubids;
		public bool reqmemberdata;
	}
	public static void GetDataClub(string clubID, ActionRequest.RequestCallback callback){
		// Wraps the single id in a one-element list and always asks for member data.
		GetDataClubRequest dat = new GetDataClubRequest();
		dat.clubids = new List<string>();
		dat.clubids.Add(clubID);
		dat.reqmemberdata = true;

		ActionRequest.GetInstance().requestData("club.getdataclub", dat, callback);
	}

	private class GetClubFixturesRequest :ActionRequest.ActData{
		public string clubid;
	}
	public static void GetClubFixtures(string clubID, ActionRequest.RequestCallback callback){
		GetClubFixturesRequest dat = new GetClubFixturesRequest();
		dat.clubid = clubID;

		ActionRequest.GetInstance().requestData("club.getclubfixtures", dat, callback);
	}

	public static void GetUserClubHubData(ActionRequest.RequestCallback cback){
		ActionRequest.GetInstance().requestData("club.getclubselfhubdata", new ActionRequest.ActData(), cback);
	}

	private class PreMatchData : ActionRequest.ActData{
		public string matchid;
	}
	public static void GetPreMatchData(string matchID, ActionRequest.RequestCallback callback){
		PreMatchData dat = new PreMatchData();
		dat.matchid = matchID;
		
		ActionRequest.GetInstance().requestData("club.getprematchdata", dat, callback);
	}

	private class SetShirtNumberRequest :ActionRequest.QuestActData{
		public int shirtnumber;
		public string shirtname;
	}
	public static void SetShirtNumberSelf(int shirtnumber, string shirtname){
		SetShirtNumberRequest dat = new SetShirtNumberRequest();
		// The shirt number is sent and also used as the quest filter "number", which is applied
		// immediately, before the action is queued.
		dat.shirtnumber = shirtnumber;
		dat.shirtname = shirtname;

		QuestChecker.Track("club.setshirtnumberself");
		QuestChecker.Filter("number", shirtnumber);
		dat.trackquest = QuestBase.GetTrackedQuests();
		QuestChecker.Apply();
		
		ActionRequest.GetInstance().addAction("club.setshirtnumberself", dat);
	}

	public static void ReadJoinClubNews(){
		// Queued with no payload fields beyond an empty default.
		ActionRequest.GetInstance().addAction("club.readjoinclubnews");
	}

	private class SuggestRequest :ActionRequest.QuestActData{
		public string matchid;
		public string formation;
		public List<string> lineup;
	}
	public static void SuggestClubFormationLineup(BaseFormationSuggest data, ActionRequest.RequestCallback callback){
		SuggestRequest dat = new SuggestRequest();
		// Copies the match id, formation and lineup from the suggestion object, and the lineup
		// list is shared rather than copied.
		dat.matchid = data.matchID;
		dat.formation = data.formation;
		dat.lineup = data.lineup;

		QuestChecker.Track("club.suggestclubformationlineup");
		dat.trackquest = QuestBase.GetTrackedQuests();
		dat.trackroutine = QuestRoutine.GetTrackedQuests();
		// Quest filters are applied before the request goes out, so they do not depend on the
		// server's answer.
		QuestChecker.Apply();
		
		ActionRequest.GetInstance().requestData("club.suggestclubformationlineup", dat, callback);
	}

	#endregion
}
