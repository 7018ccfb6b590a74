using UnityEngine;
using System.Collections.Generic;

using Newtonsoft.Json;

public class PressConferenceScreen : MonoBehaviour {
    #region STATIC FIELDS

    /// <summary>
    /// This static value outlives the screen, so Reset clears it.
    /// </summary>
    public static string MatchID;
    #endregion

    #region EDITOR FIELDS

    public TextAsset rawQuestionData;

    public PressConferencePopupControl popup;
    public PressConferenceComments menuMainComments;
    public PressConferenceInterview menuInterview;
    public GeneralFooter footer;

    #endregion

    #region PUBLIC FIELDS

    public class BaseQuestionData {
        public string question_code;
        public string model_name;
    }

    [HideInInspector]
    public SubMenuManager submenuManager;
    [HideInInspector]
    public List<BaseQuestionData> questionData;

    #endregion

    #region PRIVATE FIELDS

    private int lastTick;

    private string actionCallbackName;

    #endregion

    #region METHODS

    /* Reset Static Field for Class Instance Variables */
    public static void Reset() {
        MatchID = string.Empty;
    }

    #endregion

    #region BUILT IN UNITY METHODS

    /**
     * Unity's built in method
     * Will be fire up when the GameObject is activated and the script is visible on editor
     **/
    void Start() {
        // Create question based on file Question Data
        questionData = JsonConvert.DeserializeObject<List<BaseQuestionData>>(rawQuestionData.text);

        // Set Reference for Submenu Manager
        submenuManager = SubMenuManager.GetInstance();

        // Set On Submenu Change for Submenu Manager
        submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);

        // Set update time
        lastTick = -1;

        // Set Footer Action Event
        footer.setActionEvent(doAction);
    }

    /**
     * Unity's built in method 
     * Will be fire up every update frame
     **/
    void Update() {
        // Get Current Time, if the time is changed, do update Footer
        int currTick = UtilTime.GetCurrentTimestamp();
        if(currTick != lastTick) {
            lastTick = currTick;
            footer.updateFooter();
        }
    }
    #endregion

    #region PUBLIC METHODS

    /**
     * on sub menu change
     **/
    public void onSubmenuChange(SubMenuItem currSubmenu) {
        if(currSubmenu == null) {
            return;
        }

        // Footer actions are dispatched by method name through Invoke, so each submenu's
        // actionCallback must match a method on this class, such as startInterview or
        // submitInterviewAnswer.
        actionCallbackName = currSubmenu.actionCallback;

        // Only the interview submenu sets its labels here. The comments view sets its own labels
        // in checkFooterAction.
        if(currSubmenu == menuInterview.GetComponent<SubMenuItem>()) {
            footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
        }
    }

    /**
     * on click footer action 
     **/
    public void doAction() {
        if(!string.IsNullOrEmpty(actionCallbackName)) {
            // Invoke with a delay of 0 runs the method by name, so it also finds private methods
            // and fails quietly on a name with no matching method.
            Invoke(actionCallbackName, 0);
        }
    }

    #endregion

    #region PRIVATE METHODS

    /**
     * switch action from Main to Interview
     **/
    private void startInterview() {
        submenuManager.activeSubMenu(menuInterview.GetComponent<SubMenuItem>());
    }

    /**
     * user send answer data
     **/
    private void submitInterviewAnswer() {
        menuInterview.doSubmitAnswer();
    }

    #endregion

}
