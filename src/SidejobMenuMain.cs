/*
 * Lays out one SidejobContent card per configured side job in a two-column grid and updates their
 * timers whenever the timestamp changes. A card's button calls confirmSidejob, which stores the
 * card's code in selectedCode, checks each cost against the user's resources and opens a
 * confirmation popup. Accepting calls doSideJob, which sends the request for selectedCode and
 * deducts the costs locally. The response handler onSideJobComplete adds the new active job and
 * refreshes every card. The static lookup and cost helpers are shared with SidejobContent, so the
 * shown cost matches the charged one.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SidejobMenuMain : MonoBehaviour
{
	public SidejobScreen screen;
	public UIScrollView scrollView;
	public UIWidget container;
	public List<SidejobContent> contentList;
	
	public GuidingArrow guideSelect;
	public GuidingArrow guideComplete;
	
	private BaseSystemConfig.ActivitySidejobs confSidejob;
	
	private string selectedCode;
	
	/// <summary>
	/// Last timestamp handled by Update; the per-card refresh runs only when the timestamp value
	/// changes.
	/// </summary>
	private int lastTick;

	void Awake()
	{
		confSidejob = SystemConfig.GetInstance().config.confActivity.sidejobs;
		// Sets the tutorial guide arrows to their starting state when the menu wakes.
		cancelSideJob();
	}
	
	public static BaseSystemConfig.SideJobData GetSidejobData(string code, BaseSystemConfig.ActivitySidejobs confSidejob)
	{
		foreach (BaseSystemConfig.SideJobData job in confSidejob.sideJobList)
			if (job.code.Equals(code))
				return job;
		
		return null;
	}
	
	/// <summary>
	/// Scales a base cost by generation when modCostGen is positive, rounding up, e.g. modCostGen
	/// 0.1, generation 3 and base 50 give 1.2 × 50 = 60. Generation 1 always pays the base cost.
	/// </summary>
	public static int GetSidejobCost(int baseCost, UserSelf user, BaseSystemConfig.SideJobData confJob)
	{
		if (confJob.extraDetails.modCostGen > 0)
		{
			float bonus = 1 + (user.generation - 1) * confJob.extraDetails.modCostGen;
			return Mathf.CeilToInt(bonus * baseCost);
		}
		else
		{
			return baseCost;
		}
	}

	void Update()
	{
		int currtick = UtilTime.GetCurrentTimestamp();
		if (lastTick != currtick)
		{
			lastTick = currtick;
			
			foreach (SidejobContent content in contentList)
				content.updateTime(currtick);
			
			// Passes refresh as the callback so the cards can be rebuilt from this handler.
			PopupSidejob.HandleCompletedSidejob(refresh);
		}
	}
	
	void OnEnable()
	{
		refresh();
	}
	
	private void refresh()
	{
		// contentList[0] serves as the template that extra cards are cloned from, so the list must
		// hold at least one card.
		int jobcount = confSidejob.sideJobList.Count;
		for (int i=contentList.Count-1; i<jobcount; i++)
		{
			SidejobContent newContent = UtilGeneral.ShowPrefab(contentList[0].gameObject, container.transform).GetComponent<SidejobContent>();
			contentList.Add(newContent);
		}
		
		int i2 = 0;
		for (; i2<jobcount; i2++)
		{
			contentList[i2].gameObject.SetActive(true);
			// Two columns, 442 apart, and rows 190 apart, e.g. index 3 is placed at (442, -190).
			contentList[i2].transform.localPosition = new Vector3(442 * (i2 % 2), -190 * (i2 / 2), 0);
			
			contentList[i2].setSidejob(confSidejob, confSidejob.sideJobList[i2]);
		}
		
		// unused (not set)
		for (; i2<contentList.Count; i2++)
		{
			contentList[i2].gameObject.SetActive(false);
		}
		
		// Scroll height is one row more than jobcount / 2, with 434 as the minimum, e.g. 5 jobs
		// give 190 × 3 = 570.
		container.height = Mathf.Max(434, 190 * (jobcount / 2 + 1));
		scrollView.ResetPosition();
	}
	
	/// <summary>
	/// Rebinds the existing cards without creating, positioning or hiding any and without resetting
	/// the scroll view.
	/// </summary>
	private void quickRefresh()
	{
		int jobcount = confSidejob.sideJobList.Count;
		for (int i=0; i<jobcount; i++)
		{
			contentList[i].setSidejob(confSidejob, confSidejob.sideJobList[i]);
		}
	}
	
	public void confirmSidejob()
	{
		guideSelect.gameObject.SetActive(false);
		guideComplete.gameObject.SetActive(false);
		
		// The pressed button must sit on the same object as its SidejobContent, since the code is
		// read from there.
		selectedCode = UIButton.current.GetComponent<SidejobContent>().code;
		BaseSystemConfig.SideJobData confJob = SidejobMenuMain.GetSidejobData(selectedCode, confSidejob);
		UserSelf user = UserSelf.GetInstance();
		
		// check cost in client first
		foreach (var cost in confJob.cost)
		{
			// Each cost is checked at its scaled value; the first cost the user cannot pay opens
			// the not-enough popup and stops before any confirmation.
			int value = GetSidejobCost(cost.Value, user, confJob);
			
			switch (cost.Key)
			{
			case "cash":
				if (user.cash < value)
				{
					GeneralPopupCostNotEnough popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
					popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Cash, value, user.cash);
					return;
				}
				break;
			case "energy":
				if (user.energy < value)
				{
					GeneralPopupCostNotEnough popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
					popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Energy, value, user.energy);
					return;
				}
				break;
			case "condition":
				if (user.condition < value)
				{
					GeneralPopupCostNotEnough popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
					popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Condition, value, user.condition);
					return;
				}
				break;
			}
			
		}
		
		// do confirmation popup
		GeneralPopupConfirmation confirmPopup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
		confirmPopup.activateLayoutAcceptCancel(Localization.Get("0000 Confirmation - Title"), 
		                                        Localization.Get("1501 Popup Confirmation - Label Info"), 
		                                        doSideJob, 
		                                        cancelSideJob);
		confirmPopup.setLayoutAcceptCancelBtnText(Localization.Get("0000 Confirmation - Yes"), Localization.Get("0000 Confirmation - Cancel"));
	}
	
	/// <summary>
	/// Also used as the popup's cancel callback, so cancelling shows the select guide again while
	/// the side-job tutorial goal is still open.
	/// </summary>
	private void cancelSideJob()
	{
		guideSelect.gameObject.SetActive(false);
		guideComplete.gameObject.SetActive(false);
		
		if (UserPersistence.GetInstance().tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_DO_SIDE_JOB))
			guideSelect.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Depends on selectedCode set by confirmSidejob. The costs are deducted right after the
	/// request is sent, without waiting for the response.
	/// </summary>
	public void doSideJob()
	{
		SideJobsRequestHandler.StartDoJob(selectedCode, onSideJobComplete);
		
		UserSelf user = UserSelf.GetInstance();
		BaseSystemConfig.SideJobData confJob = SidejobMenuMain.GetSidejobData(selectedCode, confSidejob);
		foreach (var cost in confJob.cost)
		{
			int value = GetSidejobCost(cost.Value, user, confJob);
			
			switch (cost.Key)
			{
			case "cash":
				user.modifyCash(-value);
				break;
			case "energy":
				user.modifyEnergy(-value);
				break;
			case "condition":
				user.modifyCondition(-value);
				break;
			}
		}
	}
	
	private void onSideJobComplete(string type, JObject data)
	{
		// handle in visual
		UserSelf.GetInstance().activejobs.Add(data["newJobData"].ToObject<BaseUserSelf.QuestActiveJob>());
		screen.footer.updateFooter();
		quickRefresh();
		
		UserPersistence.UserTutorial tutorial = UserPersistence.GetInstance().tutorial;
		if (tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_DO_SIDE_JOB))
		{
			tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_DO_SIDE_JOB);
			guideComplete.gameObject.SetActive(true);
		}
	}
}
