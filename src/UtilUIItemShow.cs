/*
 * Turns UICamera press events into item callbacks: press, release, select on a release that stays
 * inside the object, and a tooltip after a half-second hold. onPress starts the hold coroutine,
 * and onRelease or dragging out stops it. Dragging out also hides an active tooltip and blocks
 * selection. Disabling the object hides any tooltip still showing.
 */
using UnityEngine;
using System.Collections;

public class UtilUIItemShow : MonoBehaviour 
{
	public delegate void OnAction();
	private const float LONG_PRESS_TIME = 0.5f;

	[HideInInspector]
	public OnAction onShowTooltip;
	[HideInInspector]
	public OnAction onHideTooltip;
	[HideInInspector]
	public OnAction onItemSelect;
	[HideInInspector]
	public OnAction onItemPress;
	[HideInInspector]
	public OnAction onItemRelease;
	
	private bool outOfBound;
	private bool tooltipActive;
	private IEnumerator longPressRoutine;

	private void OnDisable()
	{
		if (tooltipActive && onHideTooltip != null)
			onHideTooltip();
	}
	
	//work with UICamera which get input from mobile device
	private void OnPress(bool pressed) 
	{
		if(pressed)
		{
			onPress();
		}
		else
		{
			onRelease();
		}
	}

	private void OnDragOut() 
	{
		// Reacts only when this object is the one currently pressed.
		if (UICamera.currentTouch.pressed == gameObject) 
		{
			outOfBound = true;
			if(tooltipActive)
			{ 
				if (onHideTooltip != null) 
					onHideTooltip();
			}
			else if (longPressRoutine != null)
				StopCoroutine(longPressRoutine);
		}
	}

	private void onPress()
	{	
		outOfBound = false;
		tooltipActive = false;
		if (onShowTooltip != null)
		{
			longPressRoutine = waitLongPress();
			StartCoroutine(longPressRoutine);
		}
		if (onItemPress != null) 
			onItemPress();
	}
	
	private void onRelease()
	{
		// Any hold routine that was started, fired or not, makes the release call onHideTooltip.
		if (longPressRoutine != null) 
		{
			StopCoroutine(longPressRoutine);
			longPressRoutine = null;
			if (onHideTooltip != null) 
				onHideTooltip();
		}
		if (onItemRelease != null) 
			onItemRelease();	
		if(!outOfBound && onItemSelect != null)
			onItemSelect();
	}

	private IEnumerator waitLongPress()
	{
		yield return new WaitForSeconds(LONG_PRESS_TIME);
		tooltipActive = true;
		onShowTooltip();
	}
}
