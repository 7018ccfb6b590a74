using UnityEngine;

/// <summary>
/// One row of up to four trophies; picking a trophy hands it to the select callback.
/// </summary>
public class ClubItemTrophy : MonoBehaviour
{
	public delegate void OnTrophySelect(BaseClubTrophy trophy);

	// One toggle and texture per trophy slot, in slot order.
	public UIToggle[] trophyToggles;
	public UITextureSwitcher[] trophyTextures;

	private BaseClubTrophy[] mTrophies;
	private OnTrophySelect onSelect;

	public void setTrophyData(BaseClubTrophy[] trophies)
	{
		mTrophies = trophies;
	}

	public void setToggleSelect(OnTrophySelect callback)
	{
		onSelect = callback;
	}

	public void refresh()
	{
		if (mTrophies == null)
		{
			return;
		}

		for (int i = 0; i < trophyToggles.Length; i++)
		{
			UIToggle toggle = trophyToggles[i];
			toggle.optionCanBeNone = true;
			toggle.value = false;
			toggle.optionCanBeNone = false;

			// Slots past the row's trophies are hidden.
			if (i < mTrophies.Length)
			{
				toggle.gameObject.SetActive(true);
				trophyTextures[i].loadTexture(UtilClub.GetTrophyTexture(mTrophies[i]));
				EventDelegate.Set(toggle.onChange, onToggleChange);
			}
			else
			{
				toggle.gameObject.SetActive(false);
			}
		}
	}

	private void onToggleChange()
	{
		if (UIToggle.current.value && onSelect != null)
		{
			int index = System.Array.IndexOf(trophyToggles, UIToggle.current);
			onSelect(mTrophies[index]);
		}
	}
}
