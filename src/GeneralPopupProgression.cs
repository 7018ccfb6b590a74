/*
 * Fills barSprite from 0 to 1 over delay seconds after showPopup, then calls the stored callback
 * once and clears it.
 */
using UnityEngine;

public class GeneralPopupProgression : MonoBehaviour {
	
	public UISprite barSprite;
	
	public float delay = 2f;
	
	protected EventDelegate.Callback onFinish;
	protected bool isFinished;
	
	protected float timeUpdate;
	
	void Update () {
		if (!isFinished) {
			timeUpdate += Time.deltaTime;
			// Example: with delay 2 and 0.5 s elapsed the fill is 0.25; at 2 s or more the bar is
			// full and finish runs once.
			if (timeUpdate < delay) {
				barSprite.fillAmount = (timeUpdate / delay);
			} else {
				barSprite.fillAmount = 1;
				isFinished = true;
				finish();
			}
		}
	}
	
	public void showPopup(EventDelegate.Callback callback) {
		barSprite.fillAmount = 0;
		timeUpdate = 0;
		isFinished = false;
		onFinish = callback;
	}
	
	private void finish() {
		if (onFinish != null) {
			onFinish();
		}
		
		onFinish = null;
	}
}
