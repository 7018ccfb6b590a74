/*
 * Shows the player's name, fame title and icon above a scroll list of every fame level with its
 * target. The list grows by cloning its first item and then scrolls to the player's current level.
 */
using System.Collections.Generic;
using UnityEngine;

public class FameMenuProgression : MonoBehaviour
{
	private const int ITEM_HEIGHT = 100;
	public UILabel playerNameLabel;
	public UILabel playerTitleLabel;
	public UITextureSwitcher playerIconTexture;
	public UIScrollView itemScroll;
	public Transform itemContainer;
	public List<FameItemProgress> itemList;

	void OnEnable ()
	{
		refresh();
	}

	private void refresh ()
	{
		UserSelf us = UserSelf.GetInstance();

		playerNameLabel.text = us.getFullName();
		playerTitleLabel.text = Localization.Get("0000 Fame - Title " + us.fameLevel);
		UtilGeneral.SetFameTexture(playerIconTexture, us.fameLevel);

		BaseSystemConfig.ConfigFameProgress config = SystemConfig.GetInstance().config.confFameProgress;

		int i;
		// Adds rows until there is one per level up to maxLvl.
		for (i=itemList.Count; i<config.maxLvl; i++)
		{
			FameItemProgress item = UtilGeneral.ShowPrefab(itemList[0].gameObject,
					itemContainer, new Vector3(0, -i*ITEM_HEIGHT, 0)).GetComponent<FameItemProgress>();
			itemList.Add(item);
		}

		i = 0;
		while (i<config.maxLvl)
		{
			int fameLvl = i + 1;
			FameItemProgress item = itemList[i];
			item.gameObject.SetActive(true);
			// Level numbers start at 1, so fameTarget is read at indices 1 through maxLvl.
			item.setContent(fameLvl, config.fameTarget[fameLvl]);

			i++;
		}

		//disable the rest
		for (; i<itemList.Count; i++)
		{
			itemList[i].gameObject.SetActive(false);
		}

		//spring to current level -2 item
		int currentFameLevel = UserSelf.GetInstance().fameLevel - 1;
		// Example: fame level 5 gives row index 4 and scrollToLevel 2, so the list moves 200 units
		// and the current level shows third.
		int scrollToLevel = Mathf.Max(currentFameLevel - 2,0);

		itemScroll.ResetPosition();
		itemScroll.MoveRelative(new Vector3(0, ITEM_HEIGHT * scrollToLevel, 0));
	}
}
