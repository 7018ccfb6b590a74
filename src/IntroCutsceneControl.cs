/*
 * Plays an intro cutscene chosen by the static CutsceneID, which only handles the coach talk
 * cutscene; any other ID just logs an error. Start shows a moment popup over the cutscene's start
 * background and plays its animation once the scene transition object goes inactive. Finishing or
 * skipping that moment starts the cutscene, and the end of the cutscene sends the player to the
 * intro match.
 */
using UnityEngine;
using System.Collections;

public class IntroCutsceneControl : MonoBehaviour {

    public const string CUTSCENE_COACH_TALK = "SCNIN001";

    public static string CutsceneID;
    public QuestPopupCutscene popupCutscene;
    public GameObject popupMoment;
    public UIPlayAnimation animMoment;

    private string nextScene;
    private bool isFinished;

    public static void Reset() {
        CutsceneID = CUTSCENE_COACH_TALK; //System default
    }

	void Start () {
        isFinished = false;
        popupCutscene.gameObject.SetActive(true);
        popupCutscene.onFinished = onCutsceneFinished;

        switch(CutsceneID) {
            case CUTSCENE_COACH_TALK:
                UtilAnalytics.TrackFunnelActionIntro("CoachTalk");

                popupMoment.SetActive(true);
                popupCutscene.previewBackground(SystemCutsceneData.GetInstance().getSystemCutsceneById(CutsceneID).startBg);
                StartCoroutine(delayPlay());
                break;
            default:
                Debug.LogError("Unknown Intro Cutscene ID : " + CutsceneID);
                break;
        }
	}

    public void skipMoment() {
        animMoment.animation.Stop();
        onMomentFinished();
    }

    public void onMomentFinished() {
        popupMoment.SetActive(false);
        popupCutscene.playCutscene(SystemCutsceneData.GetInstance().getSystemCutsceneById(CutsceneID));
    }
	
	private void onCutsceneFinished() {

        // Keeps the finish callback from running more than once, which would start the scene
        // change twice.
        if (isFinished) return;
        isFinished = true;

        switch (CutsceneID) {
            case CUTSCENE_COACH_TALK:
                MatchControlSwitcher.IsIntroMatch = true;
                nextScene = "1012 Match Screen";
                endScene();
                break;
            default:
                Debug.LogError("Unknown Intro Cutscene ID : " + CutsceneID);
                break;
        }
	}

    private IEnumerator delayPlay() {
        // Polls each frame until the GeneralTransition object is inactive, so the animation does
        // not start under the transition.
        GameObject transition = FindObjectOfType<GeneralTransition>().gameObject;
        while (transition.activeSelf) {
            yield return null;
        }
        animMoment.Play(true);
    }

	private void endScene() {
        Debug.Log("Scene Finished");
        SceneManager.GetInstance().gotoScene(nextScene, false);
	}
}
