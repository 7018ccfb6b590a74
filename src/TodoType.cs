/*
 * Base to-do entry. Its active state comes from the sibling UIToggle, and by default it never
 * reports completion and hides the hotlink button.
 */
using UnityEngine;

public class TodoType : MonoBehaviour
{
	public TodoType() { }

	public bool isActive()
	{
		return GetComponent<UIToggle>().value;
	}

	public virtual bool isCompleted()
	{
		return false;
	}

	public virtual void adjustButton(ButtonHotlink hotlinkButton)
	{
		hotlinkButton.hideButton();
	}
}
