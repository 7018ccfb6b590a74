/*
 * Shows the scrollbar while this object is enabled, hides it on disable, and updates the
 * scrollbars one frame after enabling.
 */
using UnityEngine;
using System.Collections;

public class UtilScrollBar : MonoBehaviour {
	
	public UIScrollBar scroll;
	
	void OnEnable()
	{
		scroll.gameObject.SetActive(true);
		StartCoroutine(updateDelayed());
	}
	
	void OnDisable()
	{
		scroll.gameObject.SetActive(false);
	}
	
	public IEnumerator updateDelayed()
	{
		yield return null;
		gameObject.GetComponent<UIScrollView>().UpdateScrollbars(true);
	}
}
