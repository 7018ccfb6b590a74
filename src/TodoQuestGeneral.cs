using UnityEngine;

public class TodoQuestGeneral : TodoType
{
	private string questId;
	private bool completed = false;

	public TodoQuestGeneral() { }

	public void initialize(BaseUserSelf.QuestActive active)
	{
		UserSelf userSelf = UserSelf.GetInstance();

		// stuff
		questId = active.questID;
		BaseSystemQuestData sqd = SystemQuest.GetInstance().getSystemQuestDataById(questId);

		// category icon
		string icon = string.Empty;
		// Only activity, challenge and match quests get an icon; other types keep an empty icon
		// name.
		switch(sqd.type)
		{
		case "activity":
		case "challenge":
		case "match":
			icon = "todolist_icon_regularquest_01";
			break;
		}

		// category text
		string category = string.Empty;
		// Active types other than linear and side keep an empty category.
		switch(active.type)
		{
		case "linear":
			category = Localization.Get("0000 ToDo - Quest Linear");
			break;
		case "side":
			category = Localization.Get("0000 ToDo - Quest Side");
			break;
		}

		// status
		float percent = userSelf.getQuestCompletion(active.conditions);
		string status;
		int status_color;
		// Only a value of exactly 1 counts as done; otherwise, for example, 0.456 is floored to 45
		// and shown in the start text.
		if (percent == 1f)
		{
			status = Localization.Get("0000 ToDo - Quest End");
			status_color = TodoContent.COLOR_GREEN;
		}
		else
		{
			string percentString = UtilTextFormat.FormatNumber((long)Mathf.Floor(100f * percent));
			status = string.Format(Localization.Get("0000 ToDo - Quest Start"), percentString);
			status_color = TodoContent.COLOR_RED;
		}

		// The completed flag and the initial state below both come from this same check.
		completed = percent == 1f;

		// initialize
		TodoContent todo = GetComponent<TodoContent>();
		TodoContent.State initial_state = (!completed) ? TodoContent.State.Ongoing : TodoContent.State.Success;
		todo.setContent(
			icon,
			userSelf.currCityName,
			Localization.Get(string.Format("Quest - {0} - Title", sqd.questID)),
			category,
			status,
			status_color,
			initial_state
		);
	}

	public override bool isCompleted()
	{
		return completed;
	}

	public override void adjustButton(ButtonHotlink hotlinkButton)
	{
		hotlinkButton.showDirect(Localization.Get("0000 ToDo - Quest Details"), go);
	}

	public void go()
	{
		// The quest is set before the scene change so the quest screen finds it when it loads.
		QuestMenuDetails.SetQuest(questId);

		if(!Application.loadedLevelName.Equals("0501 Quest Screen"))
		{
			ChangeScene.Go("0501 Quest Screen");
		}
	}
}
