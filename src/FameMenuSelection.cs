/*
 * Fills three fixed leaderboard slots, indexed by categoryType, from the synced leaderboard data.
 * Each slot gets a name, a logo, colours and an enabled button. Slots with no data are blanked and
 * disabled. A slot's button opens its leaderboard through the FameScreen.
 */
using System.Collections.Generic;
using UnityEngine;

public class FameMenuSelection : MonoBehaviour
{
	public FameScreen screen;
	public UISprite[] spriteBG;
	public UISprite[] spriteFG;
	public UILabel[] labelName;
	public UITextureSwitcher[] textureLogo;
	public List<UIButton> buttonBlock;
	private List<BaseLeaderboardData> leaderboardData;

	void OnEnable ()
	{
		refresh();
	}

	private void refresh ()
	{
		UtilColor col = UtilColor.GetInstance();

		leaderboardData = FameLeaderboardGetter.GetInstance().getLeaderboardData();

		bool[] cats = new bool[3];

		foreach (BaseLeaderboardData data in leaderboardData)
		{
			int categoryType = data.categoryType;
			// categoryType indexes three-slot arrays, so it must be 0, 1 or 2.
			cats[categoryType] = true;

			// all data categoryType is same as array index
			labelName[categoryType].text = data.categoryName;

			// texture
			switch (data.categoryType)
			{
				case 0:
				case 1:
					textureLogo[categoryType].loadTexture(UtilCompetition.GetCompLogo(data.categoryID));
					break;

				case 2: // fantasista
					textureLogo[categoryType].loadTexture("logo_fantasista");
					break;
			}

			// sprite color
			spriteBG[categoryType].color = col.compBGRegular;
			spriteFG[categoryType].color = col.compFGRegular;

			// button
			buttonBlock[categoryType].isEnabled = true;
		}

		// null things
		for (int i=0; i<3; i++)
		{
			if (!cats[i])
			{
				// null label
				labelName[i].text = string.Empty;

				// empty texture
				textureLogo[i].loadTexture("logo_comp_empty");

				// sprite color
				spriteBG[i].color = col.compBGEmpty;
				spriteFG[i].color = col.compFGEmpty;

				// button
				buttonBlock[i].isEnabled = false;
			}
		}
	}

	public void viewLeaderboard ()
	{
		int idx = buttonBlock.IndexOf(UIButton.current);
		if (idx != -1)
		{
			// Clears UIButton.current before handing off. The slot index is matched against
			// categoryType, and the first match opens.
			UIButton.current = null;

			foreach (BaseLeaderboardData data in leaderboardData)
			{
				if (data.categoryType == idx)
				{
					screen.viewLeaderboard(data);
					break;
				}
			}
		}
	}
}
