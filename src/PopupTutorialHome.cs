/*
 * Shows the home tutorial popup the first time only, marking it viewed in persistent data as soon
 * as it opens. If it was already viewed, onFinished runs right away. close runs the stored
 * callback once, clears it and destroys the popup.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

//-------------------------------------------------------------
//-------------------------------------------------------------
public class PopupTutorialHome : MonoBehaviour {
    
    private static EventDelegate.Callback  OnFinished;

    //-------------------------------------------------------------
    public static void ShowPopup(EventDelegate.Callback onFinished) {
        UserPersistence.UserTutorial  tutorialData	= UserPersistence.GetInstance().tutorial;
        if ( !tutorialData.viewHomeTutorial ) {
            OnFinished      = onFinished;
            PopupTutorialHome popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Tutorial").GetComponent<PopupTutorialHome>();
            // Marked when shown rather than when closed, so the popup counts as viewed even if
            // close is never reached.
            tutorialData.setHomeTutorialViewed(true);
        }else{
            if ( onFinished != null ) onFinished();
        }
    }

    public void close() {
        if ( OnFinished != null ) {
            OnFinished();
            OnFinished = null;
        }
        Destroy(this.gameObject);
    }

}
