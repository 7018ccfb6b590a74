/*
 * Shows a side progress popup with an image for the challenge type, and when it finishes passes
 * the result to the caller's callback, then deactivates and destroys itself.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ChallengePopupProgression : GeneralPopupSideProgress {
	public UITextureSwitcher typeTexture;
	private ActionRequest.RequestCallback sideFinishCallback;
	public void showChallenge (string challengeType, ActionRequest.RequestCallback callback) {
		sideFinishCallback = callback;
		this.showSidePopup(interruptSideFinish);
		typeTexture.loadTexture(string.Format("challenge_image_{0}", challengeType));
	}
	private void interruptSideFinish (string type, JObject result) {
		// The caller's callback runs before the popup is removed.
		sideFinishCallback(type, result);
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
	}
}
