/*
 * Holds the report sprite and label of the match footer.
 */
using UnityEngine;

public class MatchFooterView : MonoBehaviour {

	public UISprite backgroundReport;
	public UILabel labelReport;

}
