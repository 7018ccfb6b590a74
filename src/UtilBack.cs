/*
 * Gathers the click actions on its own GameObject in Awake: buttons, event triggers and tweens set
 * to play on click. While enabled, it passes itself to BackSubMenu's back stack, but only if it
 * found any of these or stopBack is set. A call to execute then fires those actions as if the
 * object had been clicked. Unity runs Awake before OnEnable, so the arrays are set before the
 * registration check.
 */
using UnityEngine;

public class UtilBack : MonoBehaviour {

	UIButton[] targetButton;
	UIEventTrigger[] targetEvent;
	UIPlayTween[] targetTween;
	public bool stopBack = false;
	
	
	void Awake() {
		targetButton = GetComponents<UIButton>();
		targetEvent = GetComponents<UIEventTrigger>();
		targetTween = GetComponents<UIPlayTween>();
		
		// An empty result becomes null, so every later null check simply means "nothing to run".
		if (targetButton != null && targetButton.Length == 0)
			targetButton = null;
		if (targetEvent != null && targetEvent.Length == 0)
			targetEvent = null;
		
		if (targetTween != null) {
			if (targetTween.Length == 0) 
				targetTween = null;
			else {
				System.Collections.Generic.List<UIPlayTween> list = new System.Collections.Generic.List<UIPlayTween>();
				foreach (UIPlayTween tween in targetTween) {
					// Only OnClick tweens are kept because execute stands in for a click; if none
					// qualify, the array becomes null.
					if(tween.trigger == AnimationOrTween.Trigger.OnClick)
						list.Add(tween);
				}
				
				if(list.Count >0)
					targetTween = list.ToArray();
				else
					targetTween = null;
			}
		}
		
	}

	void OnEnable() {
		// When stopBack is set, the component registers even with no actions, and execute then
		// does nothing.
		if (stopBack || targetButton != null || targetTween != null || targetEvent != null) 
			BackSubMenu.AddBackStack(this);
	}
	
	
	void OnDisable() {
		// This uses the same condition as OnEnable, so each add is paired with a remove.
		if (stopBack || targetButton != null || targetTween != null || targetEvent != null) 
			BackSubMenu.RemoveBackStack(this);
	}
	
	public void execute() {
		if (targetButton != null) {
			foreach(UIButton button in targetButton){
				EventDelegate.Execute(button.onClick);
			}
		}
		if (targetEvent != null) {
			foreach(UIEventTrigger button in targetEvent){
				EventDelegate.Execute(button.onClick);
			}
		}
		if (targetTween != null) {
			foreach(UIPlayTween button in targetTween){
				button.Play(true);
			}
		}
	}
}
