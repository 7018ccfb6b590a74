using UnityEngine;
using Newtonsoft.Json.Linq;


/// <summary>
/// Waits for both the timed bar and a request reply, whichever comes last, before handing the reply
/// to the caller.
/// </summary>
public class GeneralPopupSideProgress : GeneralPopupProgression {
	
	bool requestComplete;
	string reqType;
	JObject reqResult;
	ActionRequest.RequestCallback onSideFinish;
	
	public void showSidePopup (ActionRequest.RequestCallback callback) {
        // The bar's finish goes through the completion check rather than the caller directly.
        onFinish = new EventDelegate.Callback(checkCompletionStatus);
		onSideFinish = callback;
        barSprite.fillAmount = 0;
		timeUpdate = 0;
		isFinished = false;
        requestComplete = false;
	}
    
    //this is called by the caller object when the request is complete
    public void onComplete(string type, JObject result) {
        reqType = type;
        reqResult = result;
        requestComplete = true;
        checkCompletionStatus();
    }
    
    //check if the status of this object is complete both in request and in sidePopup bar
    private void checkCompletionStatus() {
        // Runs from both the bar's finish and the request reply; only the second of the two passes
        // this test.
        if (requestComplete && isFinished) {
            onSideFinish(reqType, reqResult);
        }
    }
}
