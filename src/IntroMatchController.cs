/*
 * Runs the scripted intro match on top of MatchController, replaying a bundled match file instead
 * of a live one. Start sets up the static match settings for the user's starting position, loads
 * the matching resource, and decompresses and parses it on a worker thread that reports back only
 * through the state field. The parsed lineup and play text are rewritten to show the user's name
 * and avatar. At the end it shows the performance rewards, then the configured completion rewards,
 * then records the match intro phase and loads the intro level-up scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;

using WellFired;

public class IntroMatchController : MatchController {

    private const string IntroUserID = "=TTR=";
    private string playerName;
    private string compName;

    /// <summary>
    /// Resets the static match flags and points the filename at the position. For example, position
    /// gkp gives tutorial_gkp, which is loaded from IntroMatchFiles/tutorial_gkp.
    /// </summary>
    public static void SetUpMatchIntro(string position) {
        MatchController.IsNewMatch = false;
        MatchController.IsUserMatch = false;
        MatchController.IsClaimRewards = false;
        MatchController.SetUpTime = 0;
        MatchController.PrevQueueData = null;

        MatchController.PlayerClubId = string.Empty;
        MatchController.PlayerUserId = IntroUserID;

        MatchController.Filename = string.Format("tutorial_{0}", position);
    }
	
	protected override void Start () {
        UtilAnalytics.TrackFunnelActionIntroMatch("Initialize");

        introPositionSetup();
        initialize();
        introLoadMatchFile();
		
		viewheaderNavi.buttonHome.isEnabled = false;
		content.buttonSkipMatch.SetActive(true);
		header.buttonNavigation.isEnabled = false;
        toggleSpeed();
		
        // systemMemorySize is in megabytes, so devices under 800 MB start with the start popup's
        // check unset.
        if (SystemInfo.systemMemorySize < 800) {
            popupStart.buttonCheck.value = false;
        }

        UtilAnalytics.TrackFunnelActionIntro("Match");
	}

    public override void showPerformanceRewards() {
        popupPerformanceReward.gameObject.SetActive(true);
        popupPerformanceReward.setDataIntro(data, matchResult, showWinBonus);
    }

    public override void showWinBonus() {
        popupPerformanceReward.gameObject.SetActive(false);

        string headerStr = Localization.Get("0000 Rewards - Present from Wolfgang");

        BaseReward reward = SystemConfig.GetInstance().config.confIntroTutorial.completionRewards;
        UtilGeneral.ShowPopupRewardsGeneral(reward, introEndScene, headerStr);
    }
	
	/// <summary>
	/// The intro skips the base class intro step and starts play directly.
	/// </summary>
	protected override void endIntro() {
		startPlay();
	}
	
	protected override void showMatchEnd() {
        if (hasBGMControl) BGMControl.GetInstance().stopMatchAmbience();

        UtilAnalytics.TrackFunnelActionIntroMatch("MatchResult");

		content.blockPause.SetActive(false);
		content.blockSetting.SetActive(false);
		
		viewheaderNavi.buttonPlayback.isEnabled = false;
		viewheaderNavi.buttonSpeed.isEnabled = false;
		viewheaderNavi.buttonAnimation.isEnabled = false;
		viewheaderNavi.buttonSkip.isEnabled = false;
		
		processMatchResult();
        showPerformanceRewards();
		closeWidget();
	}
	
	private void introPositionSetup() {
		string position = UserSelf.GetInstance().extraData.start_pos;
		if (string.IsNullOrEmpty(position)) {
			position = "gkp";
		}

        Debug.Log("load position : " + position);
        SetUpMatchIntro(position);
    }

	private void introLoadMatchFile() {
		state = STATE_PARSING;
		
		TextAsset text = Resources.Load<TextAsset>("IntroMatchFiles/" + MatchController.Filename);
		bytesData = text.bytes;
		
		// The name strings are read here, before the worker thread starts, so parseResult only
		// uses cached values.
		playerName = UserSelf.GetInstance().getShortName();
		compName = Localization.Get("CompName Intro");
		
		state = STATE_PARSE_GZIP;
		Thread parsingThread = new Thread(parseResult);
		parsingThread.Start();
	}

	protected override void parseResult() {
		// State ends as 4 after a successful parse, or as 10 or 11 on an exception, depending on
		// whether the end package was reached.
		int errorCode = 4;
		
		try {
			String plainText = UtilGzip.GetPlainText(bytesData);
			bytesData = null;
			data.parseFSM(plainText);
			
			UserSelf userData = UserSelf.GetInstance();
			// If the intro ID is not in the home lineup, IndexOf returns -1, the indexing below
			// throws, and control lands in the catch.
			int index = data.lineupHome.IndexOf(IntroUserID);
			
			string oldName = data.matchNameHome[index];
			data.matchNameHome[index] = playerName;
			data.shirtNameHome[index] = userData.nameLast;
			data.homeVisual[index].head = userData.avatar.head;
			data.homeVisual[index].skincolor = userData.avatar.skincolor;
			data.homeVisual[index].hair = userData.avatar.hair;
			data.homeVisual[index].haircolor = userData.avatar.haircolor;
			
			for(int i = 0; i < data.scenarioData.Count; ++i) {
				Dictionary<String, String> playData = data.scenarioData[i].data;
				if (playData != null) {
					// Keys are copied first because assigning into the dictionary while
					// enumerating its Keys would throw.
					List<string> keys = new List<string>(playData.Keys);
					foreach(string key in keys) {
						if (playData[key].Equals(oldName)) {
							playData[key] = playerName;
						}
					}
				}
			}
			
			data.compDetail.compId = "logo_fantasista";
			data.compDetail.compFullname = compName;
			
		} catch(Exception e) {
			UtilError.LogMatch(1, e); //PARSING ERROR
			
			if (data.endPackage) {
				errorCode = 10;
			} else {
				errorCode = 11;
			}
		}
		
		state = errorCode;		
	}
	
	private void introEndScene() {
        if (hasBGMControl) {
            BGMControl.GetInstance().stopMatchAmbience();
            BGMControl.GetInstance().startBgm();
        }

        UtilGeneral.SetEnableSleep(true);
        UtilAnalytics.TrackFunnelActionIntroMatch("EndScene");
        
		Debug.Log("========== Scene End =========");
		MatchControlSwitcher.IsIntroMatch = false;
	
		UserAccount.GetInstance().updateIntroPhase("matchintro");
		SceneManager.GetInstance().gotoScene("4003 Introduction Level Up", false);
	}
	
}
