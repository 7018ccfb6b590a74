/*
 * Builds competition requests: group data lookups, post-match interview data, and interview answer
 * submission. Each request passes its payload and the caller's callback straight to ActionRequest.
 * Only the answer submission carries quest tracking, and it applies that tracking before the
 * request is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;


public class CompetitionRequestHandler {
	
	#region GetRequests

	private class CompDataRequest : ActionRequest.ActData {
		public int reqtype;
		public List<string> groupids;
	}
	/// <summary>
	/// reqType and groupIds are forwarded unchanged; the list is shared, not copied.
	/// </summary>
	public static void GetDataCompetition(int reqType, List<string> groupIds, ActionRequest.RequestCallback callback){
		CompDataRequest dat = new CompDataRequest();
		dat.reqtype = reqType;
		dat.groupids = groupIds;

		ActionRequest.GetInstance().requestSideData("competition.getdatacomp", dat, callback);
	}

	private class GetInterviewRequestData : ActionRequest.ActData {
		public string match_id;
	}
	public static void GetInterviewData(string matchID, ActionRequest.RequestCallback cback){
		GetInterviewRequestData ireq = new GetInterviewRequestData();
		ireq.match_id = matchID;
		
		ActionRequest.GetInstance().requestData("competition.getinterviewdata", ireq, cback);
	}

	#endregion


	#region DoRequests

	/// <summary>
	/// Field names become payload keys, so questionCode keeps its mixed case while the others use
	/// underscores.
	/// </summary>
	private class SubmitAnswerData : ActionRequest.QuestActData {
		public string match_id;
		public string questionCode;
		public string answer;
	}
	public static void SubmitInterviewAnswer(string matchID, string questionCode, string answer,
		ActionRequest.RequestCallback cback){
		SubmitAnswerData areq = new SubmitAnswerData();
		areq.match_id = matchID;
		areq.questionCode = questionCode;
		areq.answer = answer;

		QuestChecker.Track("competition.submitinterviewanswer");
		areq.trackquest = QuestBase.GetTrackedQuests();
		areq.trackroutine = QuestRoutine.GetTrackedQuests();
		// Apply runs before the request is sent, so the quest progress does not wait on the answer
		// being accepted.
		QuestChecker.Apply();
		
		ActionRequest.GetInstance().requestData("competition.submitinterviewanswer", areq, cback);
	}

	#endregion
}
