using DeltaDNA;
using UnityEngine;

/// <summary>
/// Analytics: every event is recorded through DeltaDNA. One-time funnel steps and quest start
/// times are kept in UserPersistence's analytics data, so they survive a restart.
/// </summary>
public class UtilAnalytics
{
	private static string CutsceneId;
	private static int CutsceneStartTime;

	public static void Reset()
	{
		CutsceneId = null;
		CutsceneStartTime = 0;
	}

	public static void InitializeAnalytics()
	{
		Debug.Log("Analytics: recording through DeltaDNA");
	}

	public static void InitializeAttribution()
	{
		Debug.Log("Analytics: attribution started");
	}

	public static void TrackCustomEvent(GameEvent gameEvent)
	{
		DDNA.Instance.RecordEvent(gameEvent);
	}

	/// <summary>
	/// Resets the once-a-day analytics flags when the local date has changed.
	/// </summary>
	public static void CheckDateChange()
	{
		GetData().checkDateChange();
	}

	#region FUNNELS
	/// <summary>
	/// First-run steps from the splash to the home screen; reaching "Home" ends this funnel for
	/// good.
	/// </summary>
	public static void TrackFunnelActionIntro(string step)
	{
		UserPersistence.AnalyticsData data = GetData();
		if (data.oneTimeCompletedIntro)
			return;

		TrackFunnel("funnelIntro", step);
		if (step == "Home")
			data.setOneTimeCompletedIntro(true);
	}

	/// <summary>
	/// Steps of the intro match; "EndScene" ends this funnel for good.
	/// </summary>
	public static void TrackFunnelActionIntroMatch(string step)
	{
		UserPersistence.AnalyticsData data = GetData();
		if (data.oneTimeIntroMatch)
			return;

		TrackFunnel("funnelIntroMatch", step);
		if (step == "EndScene")
			data.setOneTimeIntroMatch(true);
	}

	/// <summary>
	/// New player milestones; the lineup suggestion is counted once.
	/// </summary>
	public static void TrackFunnelActionNewUser(string step)
	{
		UserPersistence.AnalyticsData data = GetData();
		if (step == "SuggestLineup")
		{
			if (data.oneTimeSuggestLineup)
				return;
			data.setOneTimeSuggestLineup(true);
		}

		TrackFunnel("funnelNewUser", step);
	}

	/// <summary>
	/// Later milestones (levels, quests); the first regeneration is counted once.
	/// </summary>
	public static void TrackFunnelActionNewUser3(string step)
	{
		UserPersistence.AnalyticsData data = GetData();
		if (step == "Regeneration")
		{
			if (data.oneTimeRegeneration)
				return;
			data.setOneTimeRegeneration(true);
		}

		TrackFunnel("funnelNewUser3", step);
	}
	#endregion

	#region SPENDING
	/// <summary>
	/// eventName names the currency spent (e.g. "spendsGold"); amount is the change as given.
	/// </summary>
	public static void TrackSpendings(string eventName, int amount, string itemName)
	{
		UserPersistence.AnalyticsData data = GetData();
		if (!data.hasSpendGold)
			data.setHasSpendGold(true);

		TrackCustomEvent(new GameEvent(eventName)
			.AddParam("virtualCurrencyAmount", amount)
			.AddParam("itemName", itemName));
	}

	public static void TrackInAppPurchase(IAPController.PurchaseData purchaseData, int goldAmount, string store)
	{
		UserPersistence.AnalyticsData data = GetData();
		data.setNumPurchaseIAP(data.numPurchaseIAP + 1);

		TrackCustomEvent(new GameEvent("transaction")
			.AddParam("productID", purchaseData.sku)
			.AddParam("transactionID", purchaseData.orderId)
			.AddParam("realCurrencyAmount", purchaseData.price)
			.AddParam("realCurrencyType", purchaseData.currency)
			.AddParam("virtualCurrencyAmount", goldAmount)
			.AddParam("transactionServer", store)
			.AddParam("purchaseCount", data.numPurchaseIAP));
	}
	#endregion

	#region CUTSCENE
	public static void StartReadCutscene(string cutsceneId)
	{
		CutsceneId = cutsceneId;
		CutsceneStartTime = UtilTime.GetCurrentTimestamp();
	}

	/// <summary>
	/// Records how long the cutscene started last was read, and whether it was skipped.
	/// </summary>
	public static void EndReadCutscene(bool isSkipped)
	{
		if (CutsceneId == null)
			return;

		TrackCustomEvent(new GameEvent("cutsceneRead")
			.AddParam("cutsceneID", CutsceneId)
			.AddParam("length", UtilTime.GetCurrentTimestamp() - CutsceneStartTime)
			.AddParam("skipped", isSkipped));
		CutsceneId = null;
	}
	#endregion

	#region QUEST
	/// <summary>
	/// Only a quest's first start is kept, until DeleteTrackQuestTime.
	/// </summary>
	public static void TrackStartQuest(string questId)
	{
		GetData().trackStartQuest(questId);
		TrackCustomEvent(new GameEvent("questStarted").AddParam("missionID", questId));
	}

	/// <summary>
	/// 0 when the quest is not tracked.
	/// </summary>
	public static int GetQuestStartTime(string questId)
	{
		return GetData().getQuestStartTime(questId);
	}

	public static void DeleteTrackQuestTime(string questId)
	{
		GetData().deleteTrackQuestTime(questId);
	}
	#endregion

	private static void TrackFunnel(string funnel, string step)
	{
		TrackCustomEvent(new GameEvent(funnel).AddParam("step", step));
	}

	private static UserPersistence.AnalyticsData GetData()
	{
		return UserPersistence.GetInstance().analyticsData;
	}
}
