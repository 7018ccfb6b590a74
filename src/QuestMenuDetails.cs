/*
 * Shows the details of one quest: its title, icon, recommended positions, energy cost, progress,
 * per-condition rows and rewards. Other screens pass a quest id through the static CurrQuestId via
 * SetQuest. Refresh picks that id up once and clears it, so Update only acts on a fresh request.
 * After refresh, toggling a condition row routes through selectCondition to setDirectButton, which
 * picks the action button for that row; a fully completed quest gets the claim button instead.
 */
using UnityEngine;
using System.Collections.Generic;

using static BaseUserSelf;

public class QuestMenuDetails : MonoBehaviour
{
	// for checking if this scene is opened from other section
	private const int REWARD_WIDTH = 140;
	/// <summary>
	/// Pending quest id handed over by SetQuest; empty means no detail view is waiting to be
	/// opened.
	/// </summary>
	private static string CurrQuestId;
	public QuestScreen screen;
	public UILabel titleLabel;
	public UISprite questIcon;
	public UITextureSwitcher contentTexture;
	public UISprite[] reqPosIcon;
	public UILabel energyLabel;
	public UILabel detailLabel;
	public UISprite completionBar;
	public UILabel completionLabel;
	public ButtonHotlink hotlinkButton;
	public UIScrollView requirementScrollView;
	public Transform containerRequirement;
	public List<QuestItemCondition> requirementList;
	public GuidingArrow guidingArrow;
	private string questId;
	private BaseSystemQuestData questData;
	private List<BaseUserSelf.QuestCondition> questProgress;
	private float completion;

	public Transform rewardContainer;
	public GameObject moreBlock;
	private List<GameObject> rewardList;

	public static void Reset()
	{
		CurrQuestId = string.Empty;
	}
	
	/// <summary>
	/// Records the quest to open, logs the quest start to analytics and marks the quest as viewed
	/// before any detail refresh runs.
	/// </summary>
	public static void SetQuest(string questId)
	{
		CurrQuestId = questId;
		UtilAnalytics.TrackStartQuest(CurrQuestId);

		UserPersistence persist = UserPersistence.GetInstance();

		persist.quest.setQuestViewed(questId,true);
	}
	
	public static bool IsForwarded()
	{
		return !string.IsNullOrEmpty(QuestMenuDetails.CurrQuestId);
	}

	void Awake()
	{
		rewardList = new List<GameObject>();
	}

	void Update()
	{
		// Refresh empties CurrQuestId, so this branch runs once per SetQuest call rather than
		// every frame.
		if(IsForwarded())
		{
			refresh();
			screen.onSubmenuChange(GetComponent<SubMenuItem>());
		}
	}

	void OnEnable()
	{
		refresh();
	}

	public string getQuestId(){
		return questId;
	}

	/// <summary>
	/// Rebuilds the whole view from questData and the user's progress; without a pending id it
	/// keeps the previously loaded questId.
	/// </summary>
	public void refresh()
	{
		// update input
		if(!string.IsNullOrEmpty(QuestMenuDetails.CurrQuestId))
		{
			questId = QuestMenuDetails.CurrQuestId;
			QuestMenuDetails.CurrQuestId = string.Empty;
			questData = SystemQuest.GetInstance().getSystemQuestDataById(questId);
		}

		UserPersistence persist = UserPersistence.GetInstance();
		// check guiding
		if(persist.tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_COMPLETE_QUEST))
		{
			guidingArrow.gameObject.SetActive(true);
			guidingArrow.label.text = Localization.Get("0000 Guiding - Quest First Detail");
		}
		else
		{
			guidingArrow.gameObject.SetActive(false);
		}

		UserSelf user = UserSelf.GetInstance();
		questProgress = user.getQuestProgress(questId);
		completion = user.getQuestCompletion(questProgress);

		int i;
		// title
		titleLabel.text = Localization.Get("Quest - " + questData.questID + " - Title");
		questIcon.spriteName = "quest_icon_regular_"+ questData.type +"_01";
		// content
		contentTexture.loadTexture(questData.texName);
		// position
		for(i=0;i<questData.recPos.Count;i++)
		{
			reqPosIcon[i].spriteName = "general_icon_pos_" + questData.recPos[i].ToLower();
			reqPosIcon[i].gameObject.SetActive(true);
		}
		// Continues from the count of recommended positions and hides the remaining icons up to
		// five; with 2 positions, icons 2 to 4 are hidden.
		for(;i<5;i++)
		{
			reqPosIcon[i].gameObject.SetActive(false);
		}

		// info
		if(questData.costEnergy > 0)
		{
			energyLabel.gameObject.SetActive(true);
			energyLabel.text = UtilTextFormat.FormatNumber(questData.costEnergy);
		}
		else
		{
			energyLabel.gameObject.SetActive(false);
		}
		
		detailLabel.text = Localization.Get("Quest - " + questData.questID + " - Desc");
		completionBar.fillAmount = completion;
		completionLabel.text = string.Format(Localization.Get("0000 General - Percent"),UtilTextFormat.FormatNumber(Mathf.FloorToInt(100 * completion)));

		// initiate UI based on requirement length
		i = requirementList.Count;
		QuestItemCondition item;
		for(;i<questData.conditions.Count;i++)
		{
			item = UtilGeneral.ShowPrefab(requirementList[0].gameObject,containerRequirement).GetComponent<QuestItemCondition>();
			requirementList.Add(item);
		}

		// set value for each requirement
		i=0;
		for(;i<questData.conditions.Count;i++)
		{
			item = requirementList[i];
			item.infoLabel.text = Localization.Get("Quest - " + questData.questID + " - Task " + i);
			// A row reads Done only when current equals target exactly; any other value shows as
			// current against target.
			if(questProgress[i].current == questProgress[i].target)
			{
				item.completionLabel.text = Localization.Get("0501 Details - Done");
			}
			else
			{
				item.completionLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),UtilTextFormat.FormatNumber(questProgress[i].current),UtilTextFormat.FormatNumber(questProgress[i].target));
			}
			item.gameObject.SetActive(true);
		}
		// Pooled rows left over from a quest with more conditions are hidden, not destroyed.
		for(;i<requirementList.Count;i++)
		{
			requirementList[i].gameObject.SetActive(false);
		}

		containerRequirement.GetComponent<UITable>().Reposition();

		// search for default selection
		int defaultIndex = -1;
		i=0;
		for(;i<questData.conditions.Count;i++)
		{
			if(questProgress[i].current < questProgress[i].target)
			{
				defaultIndex = i;
				break;
			}
		}
		if(defaultIndex == -1)
		{
			defaultIndex = questData.conditions.Count-1;
		}

		// reset toggles
		foreach(QuestItemCondition cond in requirementList)
		{
			cond.toggle.optionCanBeNone = true;
			cond.toggle.value = false;
		}
		if(defaultIndex >= 0) requirementList[defaultIndex].toggle.value = true;
		foreach(QuestItemCondition cond in requirementList)
		{
			cond.toggle.optionCanBeNone = false;
		}

		if(completion == 1) setDirectButton(-1);

		requirementScrollView.ResetPosition();
		// Scrolls down by 60 units per row before the selected one, e.g. 120 for index 2, then
		// clamps to the scroll bounds.
		requirementScrollView.MoveRelative(new Vector3(0,60 * defaultIndex,0));
		requirementScrollView.RestrictWithinBounds(true);
		requirementScrollView.UpdateScrollbars();

		// reward list
		foreach(GameObject tempObj in rewardList)
		{
			tempObj.SetActive(false);
			GameObject.Destroy(tempObj);
		}
		rewardList = UtilReward.SetMultiReward(questData.rewards,rewardContainer);
		
		int shownRewards;
		// set hidden if more button true
		if(rewardList.Count > 5)
		{
			shownRewards = 4;
			moreBlock.SetActive(true);
		}
		else
		{
			shownRewards = rewardList.Count;
			moreBlock.SetActive(false);
		}
		
		// reward container layout
		i=0;
		for(;i<shownRewards;i++)
		{
			rewardList[i].transform.localPosition = new Vector3(i*REWARD_WIDTH,0,0);
		}
		for(;i<rewardList.Count;i++)
		{
			rewardList[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Meant as a toggle callback; it only acts when the toggle that fired was switched on, so the
	/// matching switch-off event is ignored.
	/// </summary>
	public void selectCondition()
	{
		if(UIToggle.current.value)
		{
			for(int i=0;i<questData.conditions.Count;i++)
			{
				if(requirementList[i].toggle.value)
				{
					// The selected row loses its highlight block, which marks every other row.
					requirementList[i].blockHighlight.SetActive(false);
					setDirectButton(i);
				}
				else
				{
					requirementList[i].blockHighlight.SetActive(true);
				}
			}
		}
	}
	
	private void checkGuiding()
	{
		// hide arrow first visit to quest detail
		if(guidingArrow.gameObject.activeSelf)
			guidingArrow.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Index -1 shows the claim button. Otherwise, while the quest is unfinished, the button is
	/// hidden for a finished condition, opens an NPC challenge for the doquestchallenge category,
	/// or hotlinks to that category.
	/// </summary>
	private void setDirectButton(int condIndex)
	{
		if(condIndex == -1)
		{
			hotlinkButton.showDirect(Localization.Get("0501 Details - Action Claim"),new EventDelegate.Callback(screen.claimReward));
		}
		else if(completion != 1)
		{
			string category = questData.conditions[condIndex].category;

			//hide hotlink if this condition is already complete
			if(questProgress[condIndex].current >= questProgress[condIndex].target)
			{
				hotlinkButton.hideButton();
			}
			else if(category.Equals("doquestchallenge"))
			{
				hotlinkButton.showDirect(Localization.Get("0501 Details - Link " + category),new EventDelegate.Callback(screen.npcChallenge),new EventDelegate.Callback(checkGuiding));
			}
			else
			{
				hotlinkButton.showHotlink(category,new EventDelegate.Callback(checkGuiding));
			}
		}
	}
}
