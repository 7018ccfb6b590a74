/*
 * Sets the visuals of one to-do card: icon, texts, a status color picked by index, and base and
 * title tints picked by state. The check mark is hidden while ongoing and shows a true or false
 * sprite once succeeded or failed.
 */
using UnityEngine;

public class TodoContent : MonoBehaviour
{
	/// <summary>
	/// Color indices passed as statusColor and resolved by UtilColor.GetTodoColor.
	/// </summary>
	public const int COLOR_WHITE = 0;
	public const int COLOR_GREEN = 1;
	public const int COLOR_GRAY = 2;
	public const int COLOR_BLUE = 3;
	public const int COLOR_RED = 4;

	public UISprite sprBase;
	public UISprite sprTitleHighlight;
	public UISprite todoIcon;
	public UILabel locationLabel;
	public UILabel nameLabel;
	public UILabel timeLabel;
	public UILabel statusLabel;
	public UISprite check;

	public enum State
	{
		Ongoing = 0,
		Success = 1,
		Failed = 2
	};
	
	public void setContent(string iconName, string location, string name, string time, string status, int statusColor, State state)
	{
		todoIcon.spriteName = iconName;
		locationLabel.text = location;
		nameLabel.text = name;
		timeLabel.text = time;
		statusLabel.text = status;
		statusLabel.color = UtilColor.GetTodoColor(statusColor);

		// The base and title tints depend only on state, separately from the status text color.
		sprBase.color = UtilColor.GetTodoColor(state, "highlightBase");
		sprTitleHighlight.color = UtilColor.GetTodoColor(state, "highlightTitle");

		switch (state)
		{
			case State.Ongoing:
				check.enabled = false;
				break;

			case State.Success:
				check.spriteName = "general_icon_checklist_true_02";
				check.enabled = true;
				break;

			case State.Failed:
				check.spriteName = "general_icon_checklist_false_01";
				check.enabled = true;
				break;
		}
	}
	
	public void setContentFail(string iconName, string location, string name, string time, string status, int statusColor)
	{
		setContent(iconName, location, name, time, status, statusColor, State.Failed);
	}
}
