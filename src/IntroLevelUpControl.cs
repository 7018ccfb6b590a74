/*
 * Runs the intro level-up step. It picks a time-of-day background, shows a one-level level-up
 * chain and then a transfer newspaper. When the newspaper closes, it records the home intro phase,
 * reloads all user data and moves to the next intro scene.
 */
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;

public class IntroLevelUpControl : MonoBehaviour {

    public UITextureSwitcher bgTexture;

	void Start() {
        UtilTime.DayTime dayTime = UtilTime.GetDayTime();
        switch (dayTime) {
            case UtilTime.DayTime.MORNING:
                bgTexture.loadTexture("home_morning");
                break;
            case UtilTime.DayTime.EVENING:
                bgTexture.loadTexture("home_evening");
                break;
            // Any time of day other than morning or evening uses the night background.
            default:
                bgTexture.loadTexture("home_night");
                break;
        }

        UtilAnalytics.TrackFunnelActionIntro("LevelUp");
        showLevelUp();
    }
    
    private void showLevelUp() {
		// Builds a level-up result of one level by hand and raises the cached user level by one to
		// match it.
		BaseUserSelf.AddExperienceReturnData dataLvlUp = new BaseUserSelf.AddExperienceReturnData();
		dataLvlUp.achievenewlevel = true;
		dataLvlUp.levelinc = 1;
        UserSelf.GetInstance().level++;

        LevelUpPopup.ShowLevelUpChain(dataLvlUp, showNewspaper);
    }
    
    private void showNewspaper() {
        GameObject obj = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper Transfer News");
        NewspaperPopup newspaper = obj.GetComponent<NewspaperPopup>();

        newspaper.setData(UtilTime.GetCurrentTimestamp(), NewspaperPopup.NewsType.Intro);
        newspaper.addHide(loadUserData);
    }

    private void loadUserData() {
        UserAccount.GetInstance().updateIntroPhase("home");
        // The scene change waits until the full user data request returns, in
        // onLoadUserSelfDataComplete.
        ProfileRequestHandler.GetUserSelfAllData(false, onLoadUserSelfDataComplete);
    }
    
    private void onLoadUserSelfDataComplete(String type, JObject retData) {
        Debug.Log("========== END SCENE ==========");

		string nextScene = UtilTutorial.GetNextIntroScene();
		SceneManager.GetInstance().gotoScene(nextScene, false);
    }
    
}
