/*
 * Holds the match screen's UI references: the field textures, the home and away player button
 * arrays, and the pause, setting, animation, speed, post-match and error blocks.
 */
using UnityEngine;

public class MatchContentView : MonoBehaviour {

	#region VARIABLES (UI)

	public UITextureSwitcher textureField;
    public UITextureSwitcher texturePattern;
	public Transform buttonHighlight;
	public GameObject buttonBall;
	public MatchButtonsView[] buttonsHome;
	public MatchButtonsView[] buttonsAway;
	public GameObject blockPause;
	public GameObject blockSetting;
	public GameObject blockAnimation;
	public GameObject blockSpeed;
	public UISprite iconSpeed;
	public GameObject blockPostMatch;
	public GameObject blockError;
	public GameObject buttonSkipMatch;
	
	public ButtonSFXAttacher sfxAttacher;

	#endregion

	#region CONTEXT MENU
	/// <summary>
	/// Fills sfxAttacher from a ButtonSFXAttacher on this GameObject, leaving it null if there is
	/// none.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind(){
		sfxAttacher = GetComponent<ButtonSFXAttacher>();
	}
	#endregion
}
