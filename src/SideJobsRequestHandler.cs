/*
 * Static wrappers for side job server calls. StartDoJob tracks the start with the job code and
 * sends it. CheckCompletedJobs stores the caller's callback, sends tracked quest and routine data,
 * and routes the response through HandleCompletedJobs before calling back. HandleCompletedJobs
 * logs an analytics event and applies quest filters for each finished job.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DeltaDNA;

public class SideJobsRequestHandler
{
	private static ActionRequest.RequestCallback OnComplete;

	public SideJobsRequestHandler()
	{
	}

	public static void Reset()
    {
        OnComplete = null;
    }

	public static void StartDoJob(string jobCode, ActionRequest.RequestCallback cback)
	{
		var data = new StartDoJobRequest();
		data.jobcode = jobCode;

		QuestChecker.Track("sidejobs.startsidejob");
		QuestChecker.Filter("code", jobCode);
		data.trackquest = QuestBase.GetTrackedQuests();
		
		QuestChecker.Apply();

		ActionRequest.GetInstance()
					.requestData("sidejobs.startsidejob", data, cback);
	}

	public static void CheckCompletedJobs(ActionRequest.RequestCallback cback)
	{
		// One stored callback; a later call before the response replaces it.
		OnComplete = cback;

		ActionRequest.QuestActData data = new ActionRequest.QuestActData();
		
		QuestChecker.Track("sidejobs.checkcompletedsidejobs");
		data.trackquest = QuestBase.GetTrackedQuests();
		data.trackroutine = QuestRoutine.GetTrackedQuests();

		ActionRequest.GetInstance()
					.requestData("sidejobs.checkcompletedsidejobs", data,
					             new ActionRequest.RequestCallback(OnCheckCompletedJobsCompleted));
	}

	public static void HandleCompletedJobs(JToken result)
	{
		if (result != null)
		{
			// The result must contain a "jobResults" array that can be deserialized into side job
			// results.
			List<PopupSidejob.SidejobResult> completedJobs = result["jobResults"].ToObject<List<PopupSidejob.SidejobResult>>();

			// Hold and Release bracket the loop, and ResetHold runs before each job's filters, so
			// every Apply covers a single job's code, score and rewards.
			QuestChecker.Hold();
			foreach(PopupSidejob.SidejobResult job in completedJobs)
			{
				GameEvent _eventLog = new GameEvent("completeSideJobs").AddParam("missionID", job.code);
				UtilAnalytics.TrackCustomEvent(_eventLog);

				QuestChecker.ResetHold();
				QuestChecker.Filter("code", job.code);
				QuestChecker.Filter("score", job.currScore);
				QuestChecker.Filter("rwd_cash", job.rewards.cash);
				QuestChecker.Filter("rwd_exp", job.rewards.exp);
				QuestChecker.Filter("rwd_reputation", job.rewards.reputation);
				QuestChecker.Apply();
			}

			QuestChecker.Release();
		}
		
		// Runs even when result is null, so checker state is reset after every call.
		QuestChecker.Reset();
	}

	#region Helpers

	private static void OnCheckCompletedJobsCompleted(string type, JObject result)
	{
		// Completed jobs are processed before the caller's callback runs.
		HandleCompletedJobs(result);
		OnComplete(type, result);
	}

	#endregion

	#region Sidejobs Request Schema

	class StartDoJobRequest : ActionRequest.QuestActData
	{
		public string jobcode;
	}

	#endregion
}
