/*
 * Builds the to-do popup on Start as three stacked sections: routine quests, today's matches and
 * ongoing quests. Each section is a header followed by a grid of cards placed downward through the
 * shared currentY cursor, so the order matters, and the container height becomes the laid-out
 * height, at least 388. Each card's toggle calls changeToggle, which finds the active card and
 * lets it set up the hotlink button. A static instance is kept while the popup exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TodoPopup : MonoBehaviour
{
	//- Content size
	private const int HEADER_HEIGHT = 26;
	private const int CONTENT_HEIGHT = 211;
	private const int ADDED_HEIGHT = 10;
	
	// normal
	private const int CONTENT_WIDTH = 213;
	private const int CONTENT_COUNT = 4;
	
	// routine
	private const int ROUTINE_WIDTH = 284;
	private const int ROUTINE_COUNT = 3;
	
	// Singleton Instance
	private static TodoPopup Instance;
	
	// Inspector Variables
	public Transform container;
	public UIPlayTween tweenClose;
	public Transform headerRoutine;
	public Transform headerMatch;
	public Transform headerQuest;
	public UILabel labelRoutine;
	public UILabel labelMatch;
	public UILabel labelQuest;
	public ButtonHotlink buttonHotlink;
	public GuidingArrow guidingInfo;
	
	// Instance Variables
	private List<TodoType> contentList;
	private TodoType activeContent;
	/// <summary>
	/// False during Start, so toggle changes fired while cards are being created are ignored.
	/// </summary>
	private bool ready;
	
	// Frequently used data
	private UserSelf user;
	private ClubFixtureGetter fixtureGetter;
	/// <summary>
	/// Y of the next header or card row; it starts at 0 and only decreases.
	/// </summary>
	private int currentY;
	
	public static TodoPopup GetInstance()
	{
		return Instance;
	}
	
	public static bool HoldCheck
	{
		get { return Instance != null;}
	}
	
	private void OnDestroy()
	{
		Instance = null;
	}
	
	// Use this for initialization
	private void Start()
	{
		Instance = this;
		
		user = UserSelf.GetInstance();
		fixtureGetter = ClubFixtureGetter.GetInstance();
		ready = false;
		contentList = new List<TodoType>();
		currentY = 0;
		
		//- Routine
		generateRoutineContent();

		//- Match
		generateMatchContent();

		//- Quest
		generateQuestContent();
		
		//- Calculate and fit the height in accordance with maximum height
		container.GetComponent<UIWidget>().height = Mathf.Max(-currentY, 388);
		
		activeContent = null;
		buttonHotlink.hideButton();
		ready = true;
        
        // check and show guiding arrow...
        UserPersistence.UserTutorial tutorial = UserPersistence.GetInstance().tutorial;
        // The arrow appears only while this intro goal is pending; marking it done here keeps it
        // hidden on later openings.
        if (tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_OPEN_TO_DO))
        {
            tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_OPEN_TO_DO);
            HomeScreen.AdjustGuidingSystem();
            guidingInfo.gameObject.SetActive(true);
        }
        else
        {
            guidingInfo.gameObject.SetActive(false);
        }
    }
	
	private GameObject instancePrefab(int count)
	{
		return instancePrefab(count,
			"00 Prefab/Block Content/Block Todo List",
			CONTENT_COUNT, CONTENT_WIDTH);
	}
	
	/// <summary>
	/// count is 1-based. The card goes at column (count-1) mod colCount on the current row, and
	/// currentY drops a row once the last column fills. E.g. with 4 columns of 213, count 4 sits at
	/// x 639 and then drops the row, and count 5 lands at x 0 on the next row.
	/// </summary>
	private GameObject instancePrefab(int count, string prefabName, int colCount, int contentWidth)
	{
		int posX = ((count - 1) % colCount) * contentWidth;
		GameObject newInstance = UtilGeneral.ShowPrefab(prefabName, container, new Vector3(posX, currentY, 0f));
		newInstance.SetActive(true);
		UIToggle toggle = newInstance.GetComponent<UIToggle>();
		toggle.onChange.Add(new EventDelegate(changeToggle));
		
		if (count % colCount == 0)
		{
			currentY -= CONTENT_HEIGHT;
		}
		
		return newInstance;
	}
	
	private void generateRoutineContent()
	{
		headerRoutine.transform.localPosition = new Vector3(0, currentY, 0);
		currentY -= HEADER_HEIGHT;
		
		int count = 0;
		int countSuccess = 0;
		
		foreach (BaseUserSelf.QuestRoutineData data in user.routinequests.dailylist)
		{
			string qID = data.routineID;
			BaseUserSelf.QuestRoutineProgress progress = user.routinequests.progress[qID];
			
			GameObject newInstance = instancePrefab(++count,
				"00 Prefab/Block Content/Block Todo List - Routine Quest",
				ROUTINE_COUNT, ROUTINE_WIDTH);
			TodoQuestRoutine content = newInstance.AddComponent<TodoQuestRoutine>();
			content.initialize(data, progress);
			contentList.Add(content);
			
			if (content.isCompleted())
			{
				++countSuccess;
			}
		}
		
		string formatCount;
		
		// A partly filled last row has not moved currentY yet, so it is moved here; e.g. 5 routine
		// cards moved one row at card 3 and need one more. An empty section adds no gap and shows
		// the none text.
		if (count > 0)
		{
			if (count % ROUTINE_COUNT != 0)
			{
				currentY -= CONTENT_HEIGHT;
			}
			
			currentY -= ADDED_HEIGHT;
			
			formatCount = string.Format(Localization.Get("0000 ToDo - Header Count"),
				UtilTextFormat.FormatNumber(countSuccess),
				UtilTextFormat.FormatNumber(count));
		}
		else
		{
			formatCount = Localization.Get("0000 ToDo - Header None");
		}
		
		labelRoutine.text = string.Format(Localization.Get("0000 ToDo - Header Routine"), formatCount);
	}
	
	private void generateMatchContent()
	{
		headerMatch.transform.localPosition = new Vector3(0, currentY, 0);
		currentY -= HEADER_HEIGHT;
		
		int count = 0;
		int countSuccess = 0;
		
		// Without a club ID the match section stays empty.
		if (!string.IsNullOrEmpty(user.clubDetails.clubID))
		{
			var current = UtilTime.GetServerDateTime();
			List<BaseCompetitionData.ClubFixturesData> fullFixtures = fixtureGetter.getFixtures();
			
			foreach (var fixture in fullFixtures)
			{
				var matchDateTime = UtilTime.GetServerDateTime(fixture.timestamp);
				
				// Only fixtures whose server date equals today's server date are listed; the
				// card's time slot uses the match's local hour, while its status compares server
				// hours.
				if (current.Date == matchDateTime.Date)
				{
					// it's the match date
					var matchLocalTime = UtilTime.GetLocalDateTime(fixture.timestamp);
					GameObject newInstance = instancePrefab(++count);
					TodoMatchView view = newInstance.AddComponent<TodoMatchView>();
					view.initialize(fixture, matchLocalTime.Hour, matchDateTime, current);
					contentList.Add(view);
					
					if (view.isCompleted())
					{
						++countSuccess;
					}
				}
			}
		}
		
		string formatCount;
		
		if (count > 0)
		{
			if (count % CONTENT_COUNT != 0)
			{
				currentY -= CONTENT_HEIGHT;
			}
			
			currentY -= ADDED_HEIGHT;
			
			formatCount = string.Format(Localization.Get("0000 ToDo - Header Count"),
				UtilTextFormat.FormatNumber(countSuccess),
				UtilTextFormat.FormatNumber(count));
		}
		else
		{
			formatCount = Localization.Get("0000 ToDo - Header None");
		}
		
		labelMatch.text = string.Format(Localization.Get("0000 ToDo - Header Match"), formatCount);
	}
	
	private void generateQuestContent()
	{
		headerQuest.transform.localPosition = new Vector3(0, currentY, 0);
		currentY -= HEADER_HEIGHT;
		
		int count = 0;
		int countSuccess = 0;

		List<BaseUserSelf.QuestActive> activeQuests = user.getOngoingQuestData();
		
		foreach (var activeQuestItem in activeQuests)
		{
			GameObject newInstance = instancePrefab(++count);
			TodoQuestGeneral view = newInstance.AddComponent<TodoQuestGeneral>();
			view.initialize(activeQuestItem);
			contentList.Add(view);
			
			if (view.isCompleted())
			{
				++countSuccess;
			}
		}
		
		string formatCount;
		
		if (count > 0)
		{
			if (count % CONTENT_COUNT != 0)
			{
				currentY -= CONTENT_HEIGHT;
			}
			
			currentY -= ADDED_HEIGHT;
			
			formatCount = string.Format(Localization.Get("0000 ToDo - Header Count"),
				UtilTextFormat.FormatNumber(countSuccess),
				UtilTextFormat.FormatNumber(count));
		}
		else
		{
			formatCount = Localization.Get("0000 ToDo - Header None");
		}
		
		labelQuest.text = string.Format(Localization.Get("0000 ToDo - Header Quest"), formatCount);
	}

	
	/// <summary>
	/// Runs on every toggle change and hands the hotlink button to the first card reporting
	/// isActive. If no card is active, the button and activeContent stay as they were.
	/// </summary>
	public void changeToggle()
	{
		if (ready)
		{
			foreach (TodoType content in contentList)
			{
				if (content.isActive())
				{
					activeContent = content;
					activeContent.adjustButton(buttonHotlink);
					return;
				}
			}
		}
	}
}
