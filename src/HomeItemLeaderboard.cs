/*
 * Shows fame leaderboards one at a time in a seven-row list with paging dots, rotating to the next
 * board every TIME_SWITCH timestamp units. setItem loads the boards and shows the first one. Each
 * showLeaderboard call draws the current board, then advances shownIndex and the switch time.
 * updateSwitchLeaderboard calls it once that time has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeItemLeaderboard : MonoBehaviour {
	public const int TIME_SWITCH = 3;
	public const int MAX_RANK = 999;
	
	public UILabel[] playerRankLabel;
	public UILabel[] playerNameLabel;
	public UILabel[] playerFameLabel;
	
	public UILabel compNameLabel;
	
	/// <summary>
	/// Paging dots: setItem shows one per board and hides the rest, up to three.
	/// </summary>
	public UISprite[] pagingSprites;
	
	public UILabel updateLabel;
	
	private List<BaseLeaderboardData> leaderboardData;
	private int shownIndex;
	private int timeUpdate;
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		foreach (UILabel u in this.playerRankLabel) u.registerToUtilLocalizer(false);
		foreach (UILabel u in this.playerNameLabel) u.registerToUtilLocalizer(false);
		foreach (UILabel u in this.playerFameLabel) u.registerToUtilLocalizer(false);
		this.compNameLabel.registerToUtilLocalizer(false);
		
		this.updateLabel.registerToUtilLocalizer(false);
	}

	public void updateSwitchLeaderboard() {
		if (this.timeUpdate < UtilTime.GetCurrentTimestamp()) {
			this.showLeaderboard();
		}
	}

	public void setItem() {
		// update fame
		this.shownIndex = 0;
		this.leaderboardData = FameLeaderboardGetter.GetInstance().getLeaderboardData();
		
		int i = 0;
		for (; i < leaderboardData.Count; i++) {
			pagingSprites[i].gameObject.SetActive(true);
		}
		for (; i < 3; i++) {
			pagingSprites[i].gameObject.SetActive(false);
		}
		
		showLeaderboard();
	}
	
	public void showLeaderboard() {
		UtilColor color = UtilColor.GetInstance();
		
		// update paging
		int i = 0;
		for (; i < this.leaderboardData.Count; i++) {
			if (i == this.shownIndex) {
				this.pagingSprites[i].color = color.colorPagingCurrent;
			} else {
				this.pagingSprites[i].color = color.colorPagingDefault;
			}
		}
		BaseLeaderboardData data = this.leaderboardData[this.shownIndex];
		
		// fill leaderboard
		Color labelColorSelf = color.colorLabelSelf;
		Color labelColorDefault = color.colorLabelDefault;
		
		this.compNameLabel.text = data.categoryName;
		
		// Rows come from the top of rankDataList; if the user is beyond the last row, that row
		// shows the user's entry instead. With lastIndex 20 and selfIndex 12, rows 0 to 5 come
		// from entries 0 to 5 and row 6 from entry 12.
		int limit = Mathf.Min(7, data.lastIndex + 1);
		int lastRank = limit - 1;
		int selfRank = data.selfIndex;
		
		for (i = 0; i < limit; i++) {
			int index = i;
			if (i == lastRank && data.selfIndex > lastRank) {
				index = selfRank;
			}
			
			BaseLeaderboardData.FameRank fame = data.rankDataList[index];
			
			string rArg;
			// Ranks above 999 show the rank-max text with 999.
			if (fame.rank <= MAX_RANK) {
				rArg = UtilTextFormat.FormatNumber(fame.rank);
			} else {
				rArg = string.Format(Localization.Get("0201 Comp - Rank Max"), MAX_RANK);
			}
			
			playerRankLabel[i].text = rArg;
			playerNameLabel[i].text = fame.name;
			playerFameLabel[i].text = UtilTextFormat.FormatNumber(fame.fame);
			
			// The highlight depends on the entry's own index matching selfIndex, not on the row
			// position.
			if (fame.index == selfRank) {
				playerRankLabel[i].color = labelColorSelf;
				playerNameLabel[i].color = labelColorSelf;
				playerFameLabel[i].color = labelColorSelf;
			} else {
				playerRankLabel[i].color = labelColorDefault;
				playerNameLabel[i].color = labelColorDefault;
				playerFameLabel[i].color = labelColorDefault;
			}
		}
		
		// hide if less than label size
		for (; i < 7; i++) {
			playerRankLabel[i].text = string.Empty;
			playerNameLabel[i].text = string.Empty;
			playerFameLabel[i].text = string.Empty;
		}
		
		// update time
		this.updateLabel.text = UtilTime.GetFormattedLocalTime(data.rankDataTime, UtilTime.TimeFormat.HOURMINUTE);
		
		// next
		if (leaderboardData.Count == 1) {
			this.timeUpdate = int.MaxValue;
		} else {
			this.shownIndex = (this.shownIndex + 1) % this.leaderboardData.Count;
			this.timeUpdate = UtilTime.GetCurrentTimestamp() + TIME_SWITCH;
		}
	}
}
