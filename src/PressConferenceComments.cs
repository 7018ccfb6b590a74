using UnityEngine;
using System.Collections.Generic;

public class PressConferenceComments : MonoBehaviour {
    #region CONSTANT FIELDS

    /// <summary>
    /// All bar widths are in UI units. The two bars always add up to this total.
    /// </summary>
    private const int TOTAL_BAR_WIDTH = 550;
    /// <summary>
    /// The minority side never drops below this width, so its logo stays visible even with zero
    /// answers.
    /// </summary>
    private const int MIN_BAR_WIDTH = 100;
    /// <summary>
    /// This is the pixel stride of one row in the scroll view, and fillContent and the container
    /// height both use it.
    /// </summary>
    private const int ITEM_HEIGHT = 107; // Height for one comment + space between other comment
    private const int BOUND_SIZE = 5; // Rows kept filled above the first visible row; twice this from it down

    #endregion

    #region EDITOR FIELDS and PROPERTIES
    public PressConferenceScreen baseScreen;

    public PressConferenceItemAnswerBase latestAnswer;
    public MannequinModel charModel;

    public GameObject placeholderNoLatest;
    public GameObject placeholderNoScrollView;

    public PressConferenceProgressBar progressBarHome;
    public PressConferenceProgressBar progressBarAway;

    public UIScrollView scrollView;
    public UIWidget itemContainer;
    public List<GameObject> pool;

    #endregion

    #region PRIVATE FIELDS

    private BaseSystemConfig.ConfigPressConference confPressConference;

    private bool isInit = false;
    private int lastTick;

    private int timeAnswerAvailable;
    private int timeAnswerClosed;

    private UtilScrollViewCustom scrollControl;
    private BaseCompetitionData.PressConference dataPressConf;

    #endregion

    #region BUILT IN UNITY METHODS

    /**
     * Unity's built in method 
     * Will be fire up when SetActive(true)
     **/
    void OnEnable() {
        // Resetting lastTick to -1 forces the footer check on the next Update, even within the
        // same second.
        lastTick = -1;
        refresh();
    }

    /**
     * Unity's built in method 
     * Will be fire up when application start up
     **/
    void Awake() {
        // The pool is topped up to 17 items by cloning the first entry. The first entry is kept
        // only as a template and is hidden.
        for(int i = 17, n = pool.Count; n < i; n++) {
            GameObject tmpGo = (GameObject)GameObject.Instantiate(pool[0]);
            tmpGo.transform.parent = itemContainer.transform;
            tmpGo.transform.localScale = Vector3.one;

            tmpGo.SetActive(false);
            pool.Add(tmpGo);
        }
        pool[0].SetActive(false);
    }

    /**
     * Unity's built in method
     * Will be fire up when the GameObject if before the first update frame
     **/
    void Start() {
        setDefault();
        confPressConference = SystemConfig.GetInstance().config.confPressConference;
        PressConferenceGetter.GetInstance().updatePressConferenceData(onGetDataComplete);
    }

    /**
     * Unity's built in method 
     * Will be fire up every update frame
     **/
    void Update() {
        int currTick = UtilTime.GetCurrentTimestamp();
        if(currTick != lastTick) {
            lastTick = currTick;
            checkFooterAction(currTick);
        }
    }

    #endregion

    #region PUBLIC METHODS

    /**
     * Do refresh on every data changed
     **/
    public void refresh() {
        // Refresh does nothing until the first data load finishes, because onGetDataComplete sets
        // isInit.
        if(!isInit) {
            // if data is not ready, not doing anything
            return;
        }
        setDefault();

        int HOMEAnswersCount = 0;
        int AwayAnswersCount = 0;

        dataPressConf = PressConferenceGetter.GetInstance().dataPressConf;

        if(dataPressConf.answers == null || dataPressConf.answers.Count == 0) {
            //if data answers of press confferences are empty, show the placeholder for empty page
            placeholderNoLatest.SetActive(true);
            placeholderNoScrollView.SetActive(true);
        } else {
            //if not, then stack the answer data to comments based on the data
            string userID = UserSelf.GetInstance().userID;
            int totalRow = dataPressConf.answers.Count;
            bool isFirstTime = true;
            // The loop walks from newest to oldest, so the first answer it finds from this user is
            // their latest one. The cooldown ends interval - 1 seconds after that answer. For
            // example, an answer at time 1000 with interval 600 gives 1599, and checkFooterAction
            // enables the button from second 1600 on.
            for(int i = totalRow - 1; i >= 0; i--) {
                BaseCompetitionData.PressConference.AnswerData answerData = dataPressConf.answers[i];
                if(isFirstTime && answerData.user_id == userID) {
                    isFirstTime = false;
                    timeAnswerAvailable = answerData.time + confPressConference.interval - 1;
                }

                // scan all comments to caclculate the percent between for and against.
                if(answerData.side == "HOME") {
                    HOMEAnswersCount++;
                } else {
                    AwayAnswersCount++;
                }
            }
            //set the latest answer as a dominant content
            int indexlatestAnswer = totalRow - 1;
            BaseCompetitionData.PressConference.AnswerData latestData = dataPressConf.answers[indexlatestAnswer];
            latestAnswer.gameObject.SetActive(true);
            latestAnswer.SetData(dataPressConf.club_home, dataPressConf.club_away, latestData);
            charModel.gameObject.SetActive(true);
            charModel.changeAvatar(latestData.avatar);
            charModel.changeEquip(dataPressConf.latest_equip);
            charModel.resetPosition();

            // The newest answer is shown on its own above the list, so the scroll list holds every
            // answer except that one. The container is never shorter than 325.
            int totalScrollRow = totalRow - 1;
            itemContainer.height = Mathf.Max(325, ITEM_HEIGHT * totalScrollRow);

            // The scroll controller is built once and later refreshes only change its row count.
            if(scrollControl == null) {
                UIPanel scrollPanel = scrollView.GetComponent<UIPanel>();
                scrollControl = new UtilScrollViewCustom(scrollPanel, totalScrollRow, BOUND_SIZE, ITEM_HEIGHT,
                    pool, releaseContent, fillContent);

                scrollView.onDragFinished = scrollControl.adjustView;
            } else {
                scrollControl.adjustContentCount(totalScrollRow);
            }
            scrollView.ResetPosition();
            scrollView.UpdateScrollbars();
            scrollControl.adjustView();

            // When there is only one answer the list is empty, so the placeholder is shown under
            // the latest answer.
            if(totalScrollRow == 0) {
                placeholderNoScrollView.SetActive(true);
            }
        }

        //do repositioning latest comment and scroll view to the top-left, then update percentage for and against
        adjustProgressBar(dataPressConf.club_home, dataPressConf.club_away, HOMEAnswersCount, AwayAnswersCount);

        // update Footer Action
        checkFooterAction(UtilTime.GetCurrentTimestamp());
    }

    #endregion

    #region PRIVATE METHODS

    private void fillContent(GameObject content, int index) {
        content.name = "Block " + index;
        content.SetActive(true);
        content.transform.localPosition = new Vector3(0, -index * ITEM_HEIGHT, 0);
        // Row 0 is the second-newest answer. For example, with 5 answers, index 0 reads answers[3]
        // and index 3 reads answers[0].
        BaseCompetitionData.PressConference.AnswerData answerData = dataPressConf.answers[dataPressConf.answers.Count - index - 2];
        content.GetComponent<PressConferenceItemAnswerScrollView>().SetData(dataPressConf.club_home, dataPressConf.club_away, answerData);
    }

    private void releaseContent(GameObject content, int index) {
        content.name = "Block Reserve";
        content.SetActive(false);
    }

    private void onGetDataComplete() {
        BaseCompetitionData.PressConference dataPressConf = PressConferenceGetter.GetInstance().dataPressConf;
        // Answering closes confPreMatch.end seconds before the press conference timestamp.
        timeAnswerClosed = dataPressConf.timestamp - SystemConfig.GetInstance().config.confPreMatch.end;
        isInit = true;
        refresh();
    }

    /**
     * Set every components to the default value
     **/
    private void setDefault() {
        latestAnswer.gameObject.SetActive(false);
        charModel.gameObject.SetActive(false);
        placeholderNoLatest.SetActive(false);
        placeholderNoScrollView.SetActive(false);
    }

    /**
     * Move the widget around as well as adjust the width one by one
     **/
    private void adjustProgressBar(string clubHome, string clubAway, int numHome, int numAway) {
        // Percentage Calculation if not zero
        if(numHome == numAway) {
            int widthProBar = TOTAL_BAR_WIDTH / 2;
            progressBarHome.adjustBar(clubHome, widthProBar, true);
            progressBarAway.adjustBar(clubAway, widthProBar, false);
        } else {
            int widthProBarHome, widthProBarAway; bool isHomeDominant;

            int totalAnswers = numHome + numAway;
            if(numHome > numAway) {
                isHomeDominant = true;
                // The minority side is rounded up and clamped to at least MIN_BAR_WIDTH, and the
                // majority side takes the rest. For example, with 9 home and 1 away, 55 is clamped
                // to 100 and home gets 450.
                widthProBarAway = Mathf.Clamp(Mathf.CeilToInt(((float)numAway / (float)totalAnswers) * TOTAL_BAR_WIDTH), MIN_BAR_WIDTH, TOTAL_BAR_WIDTH);
                widthProBarHome = TOTAL_BAR_WIDTH - widthProBarAway;
            } else {
                isHomeDominant = false;
                widthProBarHome = Mathf.Clamp(Mathf.CeilToInt(((float)numHome / (float)totalAnswers) * TOTAL_BAR_WIDTH), MIN_BAR_WIDTH, TOTAL_BAR_WIDTH);
                widthProBarAway = TOTAL_BAR_WIDTH - widthProBarHome;
            }
            progressBarHome.adjustBar(clubHome, widthProBarHome, isHomeDominant);
            progressBarAway.adjustBar(clubAway, widthProBarAway, !isHomeDominant);
        }
    }

    /**
     * Do checking on Footer Action Button
     **/
    private void checkFooterAction(int currTime) {
        if(!isInit) {
            return;
        }

        // The closed state takes precedence over the cooldown. The button is enabled only after
        // the cooldown ends and before answering closes.
        if(currTime >= timeAnswerClosed) {
            baseScreen.footer.disableAction();
            baseScreen.footer.showActionLocalize("1013 PressConf - Button Take Question Closed");
        } else if(currTime > timeAnswerAvailable) {
            baseScreen.footer.enableAction();
            baseScreen.footer.showActionLocalize("1013 PressConf - Button Take Question Up", "1013 PressConf - Button Take Question Bottom");
        } else {
            int timeRemainAnswerAvailable = timeAnswerAvailable - currTime;
            string actUpText = Localization.Get("1013 PressConf - Button Take Question Cooldown Up");
            string actBottomText = string.Format(Localization.Get("1013 PressConf - Button Take Question Cooldown Bottom"), UtilTime.GetFormattedTimeLeft(timeRemainAnswerAvailable, UtilTime.TimeFormat.TIMELEFT));
            baseScreen.footer.disableAction();
            baseScreen.footer.showAction(actUpText, actBottomText);
        }
    }

    #endregion
}
