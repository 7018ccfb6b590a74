/*
 * Calls onCheck once, then clears it, when the squared distance to springPanel.target drops below
 * springCheck.
 */
using UnityEngine;

public class UtilSpringControl : MonoBehaviour
{
	public SpringPanel springPanel;
	public float springCheck;
	
	[HideInInspector]public EventDelegate.Callback onCheck;
	
	void Update()
	{
		if(onCheck != null)
		{
			if((transform.localPosition - springPanel.target).sqrMagnitude < springCheck)
			{
				onCheck();
				onCheck = null;
			}
		}
	}
}
