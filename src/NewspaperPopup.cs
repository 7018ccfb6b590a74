/*
 * Fills a newspaper popup for one of two stories. The Intro story uses the player's names. The
 * JoinClub story uses the player's club, picking pro or amateur text and art from the club type.
 * Club texts use {#player} and {#club} placeholders that getContentFormat replaces. addHide lets
 * the caller react when the hide button is pressed.
 */
using UnityEngine;

public class NewspaperPopup : MonoBehaviour {
	
	public UILabel dateLabel;
	public UITextureSwitcher clubLogoTexture;
	public UITextureSwitcher newsTexture;
	public UILabel titleLabel;
	public UILabel subtitleLabel;
	public UILabel contentLabel1;
	public UILabel contentLabel2;
	public UIButton hideButton;

	public void setData(int timestamp, NewspaperPopup.NewsType newsType) {
		UserSelf user = UserSelf.GetInstance();
		string playerShortName = user.getShortName();
		string playerFullName = user.getFullName();

		string title = string.Empty;
		string subtitle = string.Empty;
		string content1 = string.Empty;
		string content2 = string.Empty;

		switch(newsType) {
			
			case NewsType.Intro:
				// The intro story has no club, so the logo is hidden.
				clubLogoTexture.enabled = false;
				newsTexture.loadTexture("contract_image_newspaper_introduction");

				title = string.Format(Localization.Get("4003 Newspaper - Title"), playerFullName);
				subtitle = Localization.Get("4003 Newspaper - Subtitle");
				content1 = string.Format(Localization.Get("4003 Newspaper - Content1"), playerFullName, user.nameLast);
				content2 = string.Format(Localization.Get("4003 Newspaper - Content2"), playerFullName, user.nameLast);
				break;

			case NewsType.JoinClub:
				string clubName = user.clubDetails.name;
				string clubId = user.clubDetails.clubID;

				clubLogoTexture.enabled = true;
				clubLogoTexture.loadTexture(UtilClub.GetClubLogo(clubId));

				// Only "PRO" and "AMT" are matched. Any other club type leaves all four texts
				// empty, though the logo is still loaded.
				switch (user.clubDetails.type) {
				case "PRO":
					newsTexture.loadTexture("contract_image_newspaper_pro");

					title = Localization.Get("1401 Newspaper Pro - Title");
					subtitle = Localization.Get("1401 Newspaper Pro - Subtitle");
					content1 = Localization.Get("1401 Newspaper Pro - Content1");
					content2 = Localization.Get("1401 Newspaper Pro - Content2");
					break;
				case "AMT":
					newsTexture.loadTexture("contract_image_newspaper_amateur");

					title = Localization.Get("1401 Newspaper Amt - Title");
					subtitle = Localization.Get("1401 Newspaper Amt - Subtitle");
					content1 = Localization.Get("1401 Newspaper Amt - Content1");
					content2 = Localization.Get("1401 Newspaper Amt - Content2");
					break;
				}

				// The headline uses the player's short name, while the subtitle and body use the
				// last name.
				title = getContentFormat(title, playerShortName, clubName);
				subtitle = getContentFormat(subtitle, user.nameLast, clubName);
				content1 = getContentFormat(content1, user.nameLast, clubName);
				content2 = getContentFormat(content2, user.nameLast, clubName);
				break;
		}
		
		// The date comes from the caller's timestamp, not from the current time.
		dateLabel.text = UtilTime.GetFormattedLocalTime(timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);

		titleLabel.text = title;
		subtitleLabel.text = subtitle;
		contentLabel1.text = content1;
		contentLabel2.text = content2;
	}

	public void addHide(EventDelegate.Callback callback) {
		// Add appends to the click list, so calling this more than once keeps every callback.
		EventDelegate.Add(hideButton.onClick, callback);
	}

	/// <summary>
	/// Replaces every occurrence of each placeholder: "{#player} signs for {#club}" with names P
	/// and C becomes "P signs for C".
	/// </summary>
	private string getContentFormat(string str, string playerName, string clubName) {
		string ret = str;
		ret = ret.Replace("{#player}", playerName);
		ret = ret.Replace("{#club}", clubName);
		return ret;
	}

	public enum NewsType {
		Intro,
		JoinClub
	}
}
