/*
 * Shows one row of the fame leaderboard, or a loading placeholder. setItem fills rank, name, level
 * and generation, fame and avatar, then marks the top entry and the user's own row and colors the
 * labels. setLoading drops the data and disables the button. getUserID returns the stored user or
 * an empty string while loading.
 */
using System;
using UnityEngine;

public class FameItemRank : MonoBehaviour {

	public GameObject normalBlock;
	public GameObject loadingBlock;
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel fameLabel;
	public AvatarItem playerAvatar;
	public GameObject youBlock;
	public GameObject topBlock;
	public UIButton actionButton;

	private BaseLeaderboardData.FameRank rankData;

	public void setItem (BaseLeaderboardData.FameRank data) {
		gameObject.SetActive(true);

		rankData = data;

		normalBlock.SetActive(true);
		loadingBlock.SetActive(false);

		rankLabel.text = UtilTextFormat.FormatNumber(rankData.rank);
		nameLabel.text = rankData.name;
		levelLabel.text = string.Format(Localization.Get("0000 General - Level Gen"),
			UtilTextFormat.FormatNumber(rankData.level),
			UtilTextFormat.FormatNumber(rankData.generation));
		fameLabel.text = UtilTextFormat.FormatNumber(rankData.fame);
		playerAvatar.setAvatar(rankData.avatar);
		playerAvatar.refresh();

		bool isTop = rankData.rank == 1;
		// Equals is called on rankData.userID, so the row data must carry a non-null user ID.
		bool isSelf = rankData.userID.Equals(UserSelf.GetInstance().userID);

		topBlock.SetActive(isTop);
		// Rank 1 shows only the top marker; the "you" marker appears only on the user's own row
		// below rank 1, though the self color applies at any rank.
		youBlock.SetActive(isTop ? false : isSelf);

		UtilColor utilColor = UtilColor.GetInstance();
		Color col = !isSelf ? utilColor.colorLabelDefault : utilColor.colorLabelSelf;
		rankLabel.color = col;
		nameLabel.color = col;
		levelLabel.color = col;
		fameLabel.color = col;

		// The button is enabled only while the row holds data; setLoading turns it off.
		actionButton.enabled = true;
	}

	public void setLoading () {
		gameObject.SetActive(true);

		rankData = null;

		normalBlock.SetActive(false);
		loadingBlock.SetActive(true);

		actionButton.enabled = false;
	}

	public string getUserID () {
		if (rankData == null) return string.Empty;
		return rankData.userID;
	}
}
