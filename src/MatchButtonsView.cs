/*
 * Holds the shirt, shorts and shadow sprites, number label and status icons of one player button.
 */
using UnityEngine;

public class MatchButtonsView : MonoBehaviour {

	#region VARIABLES (UI)

	public GameObject iconSubsIn;
	public GameObject iconSubsOut;
	public GameObject iconInjury;
	public UISprite spriteShirt;
	public UISprite spriteShorts;
	public UISprite spriteShadow;
	public UILabel labelNumber;

	#endregion

	#region CONTEXT MENU
	/// <summary>
	/// This editor context menu action registers labelNumber with UtilLocalizer, passing false.
	/// </summary>
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer(){
		labelNumber.registerToUtilLocalizer(false);
	}
	#endregion
}
