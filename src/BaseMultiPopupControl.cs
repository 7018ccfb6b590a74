using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holder of several popups of which at most one shows at a time. Derived controls register their
/// popups in Awake; show switches to one of them and hide closes the holder.
/// </summary>
public class BaseMultiPopupControl : MonoBehaviour
{
	private List<GameObject> popupList = new List<GameObject>();

	protected void registerPopup(GameObject popup)
	{
		popupList.Add(popup);
	}

	/// <summary>
	/// The holder is switched on first, so a holder that starts inactive runs its Awake and
	/// registers its popups before the switch.
	/// </summary>
	public void show(GameObject popup)
	{
		gameObject.SetActive(true);
		foreach (GameObject item in popupList)
		{
			item.SetActive(item == popup);
		}
	}

	public void hide()
	{
		hideImmediate();
	}

	/// <summary>
	/// Every hide ends here, so derived controls override it to clean up their own state.
	/// </summary>
	protected virtual void hideImmediate()
	{
		foreach (GameObject item in popupList)
		{
			item.SetActive(false);
		}
		gameObject.SetActive(false);
	}
}
