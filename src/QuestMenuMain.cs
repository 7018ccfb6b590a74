/*
 * Shows the quest map of the player's current city and the city-wide completion percent. Each
 * refresh wires every quest spot button to viewDetail. viewDetail stores the chosen quest id in
 * QuestMenuDetails and switches submenu. While an id is pending, Update also switches to the
 * detail submenu, so ids set elsewhere open the details too.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using static BaseUserSelf;
using Object = UnityEngine.Object;

public class QuestMenuMain : MonoBehaviour
{
	public QuestScreen screen;
	public Transform spotContainer;
	public UILabel completionLabel;
	public GuidingArrow guidingArrow;
	
	private UserSelf user;
	private bool isInit;
	private Dictionary<UIButton,string> buttonLink;
	
	// Unity Function
	void Awake()
	{
		user = UserSelf.GetInstance();
		isInit = true;
	}
	
	void OnEnable()
	{
		refresh();
	}

	void Update()
	{
		if(isInit)
		{
			// forward to detail
			if(QuestMenuDetails.IsForwarded())
			{
				ChangeSubMenu changeMenu = GetComponent<ChangeSubMenu>();
				changeMenu.Go();
			}
		}
	}
	
	// Method
	private QuestItemMain mainItem;
	/// <summary>
	/// The city prefab is reused across refreshes and reloaded only when the current city differs
	/// from the one it was built for.
	/// </summary>
	private void adjustSpot()
	{
		if(!isInit)
		{
			return;
		}
		
		// Rebuilt on every refresh so Add below does not meet buttons registered by an earlier
		// call.
		buttonLink = new Dictionary<UIButton, string>();
		
		// check correct content
		if(mainItem !=null && mainItem.cityID != user.currCityID)
		{
			Object.Destroy(mainItem.gameObject);
			mainItem = null;
		}
		
		// initiate content if not init before
		if(mainItem == null)
		{
			string path = "00 Prefab/Quest Contents/"+user.currCityID;
			mainItem = UtilGeneral.ShowPrefab(path,spotContainer,Vector3.zero).GetComponent<QuestItemMain>();
			
			// add click sound for quest button
			screen.sfxAttacher.attachButtonSound(mainItem.gameObject);
		}
		
		// user part
		foreach(KeyValuePair<string,QuestActive> pair in user.getUserQuestData())
		{
			string currKey = pair.Key;
			QuestActive data = pair.Value;
			
			// set urgent & action based time 
			UIButton questButton = mainItem.citySpot[currKey].setQuest(data);
			
			// pass detail button link
			if(questButton != null)
			{
				EventDelegate.Set(questButton.onClick,viewDetail);
				buttonLink.Add(questButton,data.questID);
			}
		}
		
		// check guiding
		UserPersistence persist = UserPersistence.GetInstance();
		if(persist.tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_COMPLETE_QUEST))
		{
			guidingArrow.gameObject.SetActive(true);
			guidingArrow.label.text = Localization.Get("0000 Guiding - Quest First City");
		}
		else
		{
			guidingArrow.gameObject.SetActive(false);
		}
		
		// set overall city completion
		UtilColor colorUtil = UtilColor.GetInstance();
		int percent  = Mathf.FloorToInt(user.getQuestCityCompletion(user.currCityID) * 100);
		string coloredPercent = colorUtil.colorQuestCompletion +string.Format(Localization.Get("0000 General - Percent"),UtilTextFormat.FormatNumber(percent));
		completionLabel.text = string.Format(Localization.Get("0501 Main - Completion"),coloredPercent);
	}
	
	public void refresh()
	{
		adjustSpot();
	}

	public void viewDetail()
	{
		if(UIButton.current != null){
			SystemQuest s_quest = SystemQuest.GetInstance();
			// Looks up the quest id of the pressed button, then clears UIButton.current so the
			// same press is not handled twice.
			string questId = buttonLink[UIButton.current];

			// reset UIbutton
			UIButton.current = null;
			
			// The id must be set before Go, because the detail menu reads it when it refreshes.
			QuestMenuDetails.SetQuest(questId);
			ChangeSubMenu changeMenu = GetComponent<ChangeSubMenu>();
			changeMenu.Go();
			// hide arrow first visit quest
			if(guidingArrow.gameObject.activeSelf)
				guidingArrow.gameObject.SetActive(false);
			
			// show cutscene first then other
			string cutsceneFile = s_quest.getSystemQuestDataById(questId).sceneStart;
			screen.showCutscene(cutsceneFile, null);
		}
	}
}
