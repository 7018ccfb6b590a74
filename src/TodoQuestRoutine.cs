using UnityEngine;

public class TodoQuestRoutine : TodoType
{
	private bool completed = false;
	private string category;

	public TodoQuestRoutine() { }

	public void initialize(BaseUserSelf.QuestRoutineData routineData, BaseUserSelf.QuestRoutineProgress progressData)
	{
		// stuff
		TodoContentRoutine todo = GetComponent<TodoContentRoutine>();

		// category icon
		string icon = "todolist_icon_spesialquest_01";

		// routine text
		string routineId = routineData.routineID;
		string title = Localization.Get(string.Format("Routine - {0} - Title", routineId));
		string subtitle = Localization.Get(string.Format("Routine - {0} - Subtitle", routineId));

		this.category = routineData.category;
		// Completion follows the claimed flag, not current against target, so a routine that
		// reached its target but is unclaimed stays Ongoing.
		completed = progressData.claimed;

		TodoContent.State initial_state = (!completed) ? TodoContent.State.Ongoing : TodoContent.State.Success;
		todo.setContent(
			icon, title, subtitle, routineData.texName,
			progressData.current, progressData.target,
			routineData.rewards,
			initial_state
		);
	}

	public override bool isCompleted()
	{
		return completed;
	}

	public override void adjustButton(ButtonHotlink hotlinkButton)
	{
		if(completed)
		{
			hotlinkButton.hideButton();
		}
		else
		{
			hotlinkButton.showHotlink(category, null);

			if (category == "submitinterviewanswer" && hotlinkButton.sceneLink.Equals("0201 Home Screen"))
			{
				// EventDelegate.Set replaces whatever handlers directButton's onClick held with
				// quicklinkPressConf.
				EventDelegate.Set(hotlinkButton.directButton.onClick, quicklinkPressConf);
			}
		}
	}

	private void quicklinkPressConf()
	{
		// Plays tweenClose in reverse before the home screen focuses the match menu.
		TodoPopup.GetInstance().tweenClose.Play(false);
		HomeScreen.FocusMenu(HomeScrollMenu.Menu.MATCH);
	}
}
