/*
 * Holds Inspector references for one player rating block (its event, substitution and
 * man-of-the-match icons, text labels, signature and highlight sprites, and progress bar), with no
 * logic of its own.
 */
#region using

using UnityEngine;

#endregion using

public class MatchBlockPlayerRatingView : MonoBehaviour {

	#region VARIABLES (UI)

	public GameObject iconEvent;
	public GameObject iconMoM;			// MoM : Man of the Match
	public GameObject iconSubs;
	public GameObject progressBar;

	public UILabel labelNumber;
	public UILabel labelName;
	public UILabel labelPlayer;
	public UILabel labelSubsTime;
	public UILabel labelRating;
	public UILabel labelGoals;

	public UISprite spriteSignature;
	public UISprite spriteHighlight;
	public UISprite spriteProgressBarForeground;

	#endregion
}
