/*
 * Shows the club's trophies as a scrolling list of rows, each holding up to four trophies, or a
 * placeholder block when there are none. Rows are pooled: missing rows are cloned from the first
 * and surplus ones hidden. Each row reports a chosen trophy to onTrophyChoose, which fills the
 * detail panel. The list is rebuilt on every enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubMenuTrophy : MonoBehaviour {
	
	public ClubScreen screen;
	
	//Selected trophy
	public GameObject trophyInfoObject;
	public UITextureSwitcher compLogoTexture;
	public UILabel statusLabel;
	public UILabel compLabel;
	public UILabel seasonLabel;
	public UILabel targetLabel;
	public UILabel nameLabel;
	public UILabel dateLabel;
	
	//Trophy List
	public UILabel contentLabel;
	public UIScrollView scrollView;
	public UIWidget itemContainer;
	public List<ClubItemTrophy> itemBlocks;
	private const int ITEM_HEIGHT = 140;
	
	public GameObject blockTrophy;
	public GameObject blockNoTrophy;
	
    private UserSelf user;

    void Awake() {
        user = UserSelf.GetInstance();
    }
	
	void OnEnable() {
		adjustTrophies();
	}
	
	private void adjustTrophies() {
		int trophyCount = user.clubData.trophies.Count;
		if (trophyCount == 0) {
			blockTrophy.SetActive(false);
			blockNoTrophy.SetActive(true);
		}
		else {
			blockTrophy.SetActive(true);
			blockNoTrophy.SetActive(false);
			
			string titleText = Localization.Get("1101 Trophy - Label Title");
			titleText = string.Format(titleText, user.clubData.name);
			
			// The detail panel stays hidden until a trophy is chosen.
			trophyInfoObject.SetActive(false);	
			contentLabel.text = titleText;
			
			List<BaseClubData.ClubTrophy> trophyList = user.clubData.trophies;
			// Rows needed: 9 trophies give ceil(9 / 4) = 3.
			int totalBlock = Mathf.CeilToInt(trophyList.Count / 4f);
			
			int i;
			// Clones the first row for each missing one, placed 140 units lower per index.
			for (i = itemBlocks.Count; i < totalBlock; i++) {
				Vector3 pos = new Vector3(0, ITEM_HEIGHT * -i, 0);
				GameObject itemPrefab = UtilGeneral.ShowPrefab(itemBlocks[0].gameObject, itemContainer.transform, pos);
				ClubItemTrophy itemScript = itemPrefab.GetComponent<ClubItemTrophy>();
				itemBlocks.Add(itemScript);
			}
			
			for (i = 0; i < totalBlock; i++) {
				int startIndex = i * 4;
				// The last row may be partial: with 9 trophies, row 2 starts at 8 and takes min(1,
				// 4) = 1 item.
				int totalItem = Mathf.Min(trophyList.Count - startIndex, 4);
				
				itemBlocks[i].gameObject.SetActive(true);
				itemBlocks[i].setTrophyData(trophyList.GetRange(startIndex, totalItem).ToArray());
				itemBlocks[i].setToggleSelect(onTrophyChoose);
				itemBlocks[i].refresh();
			}
			for(; i < itemBlocks.Count; i++) {
				itemBlocks[i].gameObject.SetActive(false);
			}
						
			scrollView.ResetPosition();
			scrollView.UpdateScrollbars(true);
		}
	}
	
	
	
	private void onTrophyChoose(BaseClubTrophy trophy) {
		trophyInfoObject.SetActive(true);
		compLogoTexture.loadTexture(UtilCompetition.GetCompBanner(trophy.compID));
		statusLabel.text = Localization.Get(trophy.name);
		compLabel.text = trophy.compFullname;
		seasonLabel.text = UtilTextFormat.GetSeasonString(trophy.seasonID);
		targetLabel.text = Localization.Get("1101 Trophy - Label Club Desc");
		nameLabel.text = user.clubData.name;
		dateLabel.text = UtilTime.GetFormattedLocalTime(trophy.stamp, 
														UtilTime.TimeFormat.DAY_DATE_MONTH_YEAR);
	}
}
