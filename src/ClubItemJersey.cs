/*
 * Draws a jersey icon tinted with the shirt colour, showing the shirt number in the number colour,
 * plus an optional lineup-position icon and an injury marker. Either setJerseyData overload stores
 * the values and marks the item ready. The three-argument overload clears position and injury.
 * refresh, also run on OnEnable, applies the values and is skipped until data is set. hideJersey
 * greys the icon out and hides the extras without clearing stored data, so a later refresh
 * restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubItemJersey : MonoBehaviour {
	public UILabel shirtLabel;
	public UISprite lineupPosSprite;
	public UISprite jerseyBaseSprite;
	public UISprite jerseyHighlightSprite;
	public GameObject injuryObject;
	private List<int> mColorShirt;
	private List<int> mColorNumber;
	private int mShirtNumber;
	private string mLineupPos;
	private bool mIsInjury;
	private bool isInit;
	[ContextMenu("InitFind")]
	public void InitFind () {
		Transform t = transform.Find("Content");
		// The jersey sprites sit directly under the root, while the label and icons are under
		// "Content".
		this.jerseyBaseSprite = transform.Find("Jersey Base").GetComponent<UISprite>();
		this.jerseyHighlightSprite = transform.Find("Jersey Highlight").GetComponent<UISprite>();
		this.shirtLabel = t.Find("Label Number").GetComponent<UILabel>();
		this.lineupPosSprite = t.Find("Icon Position").GetComponent<UISprite>();
		this.injuryObject = t.Find("Icon Injury").gameObject;
	}
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer () {
		this.shirtLabel.registerToUtilLocalizer(false);
	}
	void OnEnable () {
		this.refresh();
	}
	public void setJerseyData (List<int> colorShirt, List<int> colorNumber, int shirtNumber, string lineupPos, bool isInjury) {
		this.mColorShirt = colorShirt;
		this.mColorNumber = colorNumber;
		this.mShirtNumber = shirtNumber;
		this.mLineupPos = lineupPos;
		this.mIsInjury = isInjury;
		this.isInit = true;
	}
	public void setJerseyData (List<int> colorShirt, List<int> colorNumber, int shirtNumber) {
		this.mColorShirt = colorShirt;
		this.mColorNumber = colorNumber;
		this.mShirtNumber = shirtNumber;
		this.mLineupPos = string.Empty;
		this.mIsInjury = false;
		this.isInit = true;
	}
	public void refresh () {
		if (!this.isInit) {
			return;
		}
		UtilColor util = UtilColor.GetInstance();
		this.jerseyBaseSprite.color = UtilClub.GetJerseyColor(this.mColorShirt);
		this.jerseyHighlightSprite.color = util.colorJerseyEnabled;
		// Shows the label again, since hideJersey may have hidden it.
		this.shirtLabel.gameObject.SetActive(true);
		this.shirtLabel.color = UtilClub.GetJerseyColor(this.mColorNumber);
		this.shirtLabel.text = UtilTextFormat.FormatNumber(this.mShirtNumber);
		
		// An empty position, as set by the short overload, hides the position icon.
		if (string.IsNullOrEmpty(this.mLineupPos)) {
			this.lineupPosSprite.gameObject.SetActive(false);
		} else {
			this.lineupPosSprite.gameObject.SetActive(true);
			// The sprite name is "general_icon_pos_" followed by the stored position code.
			this.lineupPosSprite.spriteName = string.Format("general_icon_pos_{0}", this.mLineupPos);
		}
            
		this.injuryObject.SetActive(this.mIsInjury);
	}
	public void hideJersey () {
		UtilColor util = UtilColor.GetInstance();
		this.jerseyBaseSprite.color = util.colorJerseyDisabled;
		this.jerseyHighlightSprite.color = util.colorJerseyDisabled;
		this.shirtLabel.gameObject.SetActive(false);
		this.lineupPosSprite.gameObject.SetActive(false);
		this.injuryObject.SetActive(false);
	}
}
