/*
 * Switches a guiding arrow between idle and drag tweens; playIdle also rewinds the drag tween so
 * the next drag starts from the beginning.
 */
using UnityEngine;

public class ClubGuidingSuggestLineup : GuidingArrow {
	public UITweener tweenIdle;
	public UITweener tweenDrag;
	public void playIdle () {
		tweenIdle.enabled = true;
		tweenDrag.enabled = false;
		tweenDrag.ResetToBeginning();
	}
	public void playDragged () {
		tweenIdle.enabled = false;
		tweenDrag.enabled = true;
	}
}
