/*
 * Switches a button between its own colors and a toggled color set each time doToggle is called.
 * On toggling on, it saves the current colors of the original button and of each extra sprite,
 * then applies the configured colors. On toggling off, it restores the saved colors. When a
 * UIButtonMulti sits on the same object, extra sprite colors are also read and set through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonToggledExt : MonoBehaviour {

	public UIButton originalButton;
	public List<UISprite> additionalSprites;
	public List<Color> additionalColors;			// number of additionalColors need to be equal to additionalSprites
	/// <summary>
	/// All three default to the same color, 225/255, 200/255 and 150/255 in RGB, about 0.88, 0.78
	/// and 0.59.
	/// </summary>
	public Color normal = new Color(225f/255f, 200f/255f, 150f/255f);
	public Color hover = new Color(225f/255f, 200f/255f, 150f/255f);
	public Color pressed = new Color(225f/255f, 200f/255f, 150f/255f);

	private bool toggled = false;
	/// <summary>
	/// Keyed "original" for the button's three colors and "add0", "add1" and so on for each extra
	/// sprite's color.
	/// </summary>
	private Dictionary<string, SavedColors> savedColors = new Dictionary<string, SavedColors>();
	private UIButtonMulti buttonMulti;

	private class SavedColors{
		public Color normal;
		public Color hover;
		public Color pressed;

		public SavedColors(Color _normal, Color _hover, Color _pressed){
			normal = _normal;
			hover = _hover;
			pressed = _pressed;
		}

		public SavedColors(Color _normal){
			normal = _normal;
		}
	}

	void Awake(){
		// Optional component; it stays null when missing, and the sprite colors are then read and
		// set directly.
		buttonMulti = GetComponent<UIButtonMulti>();
	}

	public bool isToggled{
		get{ return toggled;}
	}

	public void doToggle(){
		if (originalButton == null){
			Debug.LogWarning("UIButtonToggledExt : Original UIButton has not been set");
			return;
		}
		int spritesCount = additionalSprites.Count;
		int colorsCount = additionalColors.Count;
		bool success = false;
		// Extra sprites are handled only when both lists are non-empty and equal in length; for
		// example, two sprites and one color give a warning, and only the button's colors switch.
		if (spritesCount > 0 || colorsCount > 0){
			if (spritesCount != colorsCount){
				Debug.LogWarning("UIButtonToggledExt : Mismatch Count of Extra Sprites & Colors");
			}
			else{
				success = true;
			}
		}

		// The flag flips even when the extra sprites are skipped, so later calls keep alternating.
		toggled = !toggled;
		if (toggled){
			// Saved before being overwritten so the next toggle can restore them.
			savedColors["original"] = new SavedColors(originalButton.defaultColor, originalButton.hover, originalButton.pressed);
			originalButton.defaultColor = normal;
			originalButton.hover = hover;
			originalButton.pressed = pressed;
			originalButton.UpdateColor(true);
			if (success){
				for (int i=0; i<additionalSprites.Count; i++){
					if (buttonMulti != null){
						savedColors["add"+i] = new SavedColors(buttonMulti.getColor(additionalSprites[i].gameObject));
						buttonMulti.adjustColor(additionalSprites[i].gameObject, additionalColors[i]);
					}
					else{
						savedColors["add"+i] = new SavedColors(additionalSprites[i].color);
					}
					additionalSprites[i].color = additionalColors[i];
				}
			}
		}
		else{
			// Reads the entry saved by the previous toggle-on call, so the first call must be the
			// toggle-on.
			originalButton.defaultColor = savedColors["original"].normal;
			originalButton.hover = savedColors["original"].hover;
			originalButton.pressed = savedColors["original"].pressed;
			originalButton.UpdateColor(true);
			if (success){
				for (int i=0; i<additionalSprites.Count; i++){
					if (buttonMulti != null){
						// Restores through the multi-button and then on the sprite itself, in the
						// same order used when applying.
						buttonMulti.adjustColor(additionalSprites[i].gameObject, savedColors["add"+i].normal);
					}
					additionalSprites[i].color = savedColors["add"+i].normal;
				}
			}
		}
	}
}
