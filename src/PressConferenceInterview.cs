using UnityEngine;
using System;

public class PressConferenceInterview : MonoBehaviour {
    #region EDITOR PROPERTIES

    public PressConferenceScreen baseScreen;
    public UILabel labelQuestion;
    public UIInput inputAnswer;
    public UISprite iconSide;
    public GameObject iconSpirit;

    public Transform containerCharacter;
    #endregion

    #region PRIVATE FIELDS

    private UserSelf userData;
    private BaseSystemConfig.ConfigPressConference confPressConference;
    private BaseCompetitionData.PressConference dataPressConf;

    private string userSide;
    private string questionCode;

    private Transform activeModel;
    private int lastTick;

    #endregion

    #region BUILT IN UNITY METHODS

    /**
     * Unity's built in method 
     * Will be fire up when SetActive(true)
     **/
    void OnEnable() {
        userData = UserSelf.GetInstance();
        confPressConference = SystemConfig.GetInstance().config.confPressConference;
        dataPressConf = PressConferenceGetter.GetInstance().dataPressConf;

        // Get Side of a user, home or away?
        userSide = userData.clubDetails.clubID == dataPressConf.club_home ? "HOME" : "AWAY";

        // Get Random question answer
        PressConferenceScreen.BaseQuestionData selectedQuestionData = baseScreen.questionData[UnityEngine.Random.Range(0, baseScreen.questionData.Count)];
        questionCode = selectedQuestionData.question_code;
        string modelName = selectedQuestionData.model_name;

        // Get Localize Question
        string localizeCode = string.Format("1013 PressConf - {0}", questionCode);
        labelQuestion.text = string.Format(Localization.Get(localizeCode), userData.nameLast);

        // Set Default Value on Placeholder and input
        inputAnswer.label.text = Localization.Get("1013 PressConf - Info Tap to Answer");
        inputAnswer.value = string.Empty;
        inputAnswer.characterLimit = confPressConference.max_characters;

        // Set Default Value Shared
        lastTick = -1;

        // Automatically adapted the box collider size for input
        inputAnswer.GetComponent<BoxCollider>().size = new Vector3(inputAnswer.label.width, inputAnswer.label.height + 30, 0);

        // do checking user input
        checkInputFill();

        // Set Layout based on user side
        if(userSide == "HOME") {
            iconSide.flip = UIBasicSprite.Flip.Nothing;
            iconSide.color = UtilColor.GetInstance().colorPressConfArrowHome;
        } else {
            iconSide.flip = UIBasicSprite.Flip.Horizontally;
            iconSide.color = UtilColor.GetInstance().colorPressConfArrowAway;
        }

        // set underdog for spirit
        int totalHomeAnswers = 0, totalAwayAnswers = 0;
        foreach(BaseCompetitionData.PressConference.AnswerData answerData in dataPressConf.answers) {
            if(answerData.side == "HOME") {
                totalHomeAnswers++;
            } else {
                totalAwayAnswers++;
            }
        }
        // A tie counts home as the underdog. The spirit icon appears only when the user is on the
        // underdog side.
        string underdogSide = totalHomeAnswers <= totalAwayAnswers ? "HOME" : "AWAY";
        iconSpirit.gameObject.SetActive(userSide == underdogSide);

        //set the character based on interview question
        int layer = gameObject.layer;
        // Only the first child is checked, and the whole hierarchy is re-layered to match this
        // object so the camera renders the model.
        if(containerCharacter.gameObject.layer != layer || containerCharacter.GetChild(0).gameObject.layer != layer) {
            UtilGeneral.SetLayer(containerCharacter, layer);
        }
        
        // If the question's model name is not found, the configured default model is used instead.
        // The default model must exist, or the next line throws.
        activeModel = containerCharacter.Find(modelName);
        if(activeModel == null) {
            activeModel = containerCharacter.Find(confPressConference.default_model);
        }
        activeModel.gameObject.SetActive(true);
    }

    /**
     * Unity's built in method 
     * Will be fire up when SetActive(false)
     **/
    void OnDisable() {
        // The model is hidden again so that the next OnEnable can activate a different one.
        activeModel.gameObject.SetActive(false);
    }

    /**
     * Unity's built in method 
     * Will be fire up every update frame
     **/
    void Update() {
        int currTick = UtilTime.GetCurrentTimestamp();
        if(currTick != lastTick) {
            // Input is checked once per second rather than on every change, so the footer button
            // can lag typing by up to a second.
            lastTick = currTick;
            checkInputFill();
        }
    }

    #endregion

    #region PUBLIC METHODS

    /**
     * Check user input on action button
     **/
    public void checkInputFill() {
        string answer = getInterviewAnswer();
        if(String.IsNullOrEmpty(answer)) {
            baseScreen.footer.disableAction();
        } else {
            baseScreen.footer.enableAction();
        }
    }

    /**
     * Called when action button hit
     **/
    public void doSubmitAnswer() {
        string answer = getInterviewAnswer();
        if(String.IsNullOrEmpty(answer)) {
            return;
        }
        CompetitionRequestHandler.SubmitInterviewAnswer(dataPressConf.match_id, questionCode, answer, onSubmitAnswerComplete);
    }

    #endregion

    #region PRIVATE METHODS

    /**
     * Get the trimmed input answer, empty if it exceeds the character limit
     **/
    private string getInterviewAnswer() {
        string inputVal = inputAnswer.value.Trim();
        // Text over the limit after trimming counts as no answer, which keeps the submit button
        // disabled.
        if(inputVal.Length > confPressConference.max_characters) {
            return string.Empty;
        }
        return inputVal;
    }

    /**
     * Callback when request to server have response
     **/
    private void onSubmitAnswerComplete(string type, Newtonsoft.Json.Linq.JObject content) {
        // Shared data is synced before the view switches to the comments menu, so the refresh
        // there shows the new answer.
        PressConferenceGetter.GetInstance().syncDataPressConference(content["interviewdata"]);

        // if get increased spirit
        int incr_spirit = (int)content["spiritincr"];
        // The local spirit value is overwritten only when the server reports a gain.
        if(incr_spirit > 0) {
            userData.spirit = (int)content["spirit"];
        }

        baseScreen.popup.showPopupSuccess(userSide, incr_spirit);
        baseScreen.submenuManager.activeSubMenu(baseScreen.menuMainComments.GetComponent<SubMenuItem>());

        // update achievement: NEW_STAR_ON_THE_RISE
        UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.NEW_STAR_ON_THE_RISE);
    }

    #endregion
}
