/*
 * Drives the home screen's match panel. setData, setNextSeason and clearData only store a fixture,
 * a phase and a time window. refresh, which also runs on enable, redraws logos, names, phase
 * labels and progress bars from that stored state. updatePhaseStatus resets every widget through
 * setDefault, lights the bars up to the current phase and hands the active bar to updateTimeLeft.
 * updateTimeLeft fills that bar and writes the countdown; it reads only stored state, so it can
 * run again without a full refresh. The action button routes by phase, and the stored match ID is
 * shared with the press-conference getter.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeItemMatch : MonoBehaviour
{
	/// <summary>
	/// Texture keys for the phases whose banner is not tied to the competition; the next-match
	/// phase loads the competition's own banner instead.
	/// </summary>
	private const string BANNER_PREPARATION = "match-prep";
	private const string BANNER_BUS_LEAVE = "bus-leave";
	private const string BANNER_KICK_OFF = "kick-off";
	private const string BANNER_POSTPONED = "match-postponed";

	public HomeItemPressConference itemPressConf;

	public GameObject menuContract;
	public GameObject blockFameContainer;
	public UILabel fameNoClubLabel;

	public GameObject menuMatch;
	public GameObject containerAvailable;
	public GameObject containerNone;

	public UIButton actionButton;

	public UILabel labelPhaseNextMatch;
	public UILabel labelPhasePreparation;
	public UILabel labelPhaseBusLeave;
	public UILabel labelPhaseKickOff;

	public UISprite spriteBarNextMatch;
	public UISprite spriteBarPreparation;
	public UISprite spriteBarBusLeave;
	public UISprite spriteBarKickOff;

	public UISprite spriteArrowNextMatch;
	public UISprite spriteArrowPreparation;
	public UISprite spriteArrowBusLeave;

	public UILabel labelDescTop;
	public UILabel labelDescBottom;
	public UILabel labelNameHome;
	public UILabel labelNameAway;

	public UITextureSwitcher bannerCompetition;
	public UITextureSwitcher iconCompetition;

	public UITextureSwitcher logoClubHome;
	public UITextureSwitcher logoClubAway;	

	public GameObject blockPreparingAdditional;

	public UILabel labelNextSeason;

	// ======================================================== //

	private bool hasData = false;
	/// <summary>
	/// One of UtilCompetition's PHASE_ values. Any other value is logged by updatePhaseStatus and
	/// reset through clearData.
	/// </summary>
	private int currPhase;
	/// <summary>
	/// Null whenever hasData is false, because clearData and setNextSeason both clear it; only
	/// setData fills it.
	/// </summary>
	public BaseCompetitionData.ClubFixturesData matchData;
	private string nameHome;
	private string nameAway;
	/// <summary>
	/// A time window of two timestamps: [0] is the start the bar fills from and [1] is the end the
	/// countdown runs to. setNextSeason stores {-1, next season time}, and only index 1 is read in
	/// that case.
	/// </summary>
	private int[] nextTime;
	/// <summary>
	/// The bar that updateTimeLeft fills. It is null after setDefault until a phase case picks a
	/// bar.
	/// </summary>
	private UISprite currentBar;

    // ======================================================== //

    void Awake()
    {
        // Starting in PHASE_NONE lets a first refresh draw the no-club or no-fixture layout, which
        // never reads the null matchData.
        clearData();
    }

	void OnEnable()
	{
		// The panel is redrawn from stored state each time it is shown, so data stored while it
		// was hidden appears now.
		refresh();
	}

	void Update()
	{
		// These keyboard shortcuts only work in debug builds.
		if (ConfigBuild.DEBUG_MODE)
		{
			if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Debug.Log(currPhase);
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                // Keys 2 to 6 each inject one fake fixture offset from now by a different amount,
                // with the given live state. Key 7 injects an empty fixture list.
                testDebugData(true, 7250, -1);
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                testDebugData(true, 3650, -1);
            }

            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                testDebugData(true, 50, -1);
            }

            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                testDebugData(true, -3550, 0);
            }

            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                testDebugData(true, -3550, -1);
            }

            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                testDebugData(false, 0, 0);
            }

            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                // Clearing the club ID shows the contract layout of PHASE_NONE, and key 9 restores
                // a club.
                UserSelf.GetInstance().clubDetails.club_id = string.Empty;
                HomeScreen.CheckFixtures();
            }

            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                UserSelf.GetInstance().clubDetails.club_id = "PRO1001";
                HomeHubGetter.GetInstance().reset();
            }
		}
	}

    /// <summary>
    /// Builds a fixtures model shaped like the one syncClubFixtures reads. With fillFixture false,
    /// the club and competition name maps and the fixture list stay empty.
    /// </summary>
    private void testDebugData(bool fillFixture, int timeDiff, int liveState)
    {
        var fixtureList = new List<Dictionary<string, object>>();
        var clubNameList = new Dictionary<string, string>();
        var compNameList = new Dictionary<string, string>();

        if (fillFixture)
        {
            Dictionary<string, object> fixtureData = new Dictionary<string, object>();
            fixtureData["club_home"] = "PRO1001";
            fixtureData["club_away"] = "PRO1002";
            fixtureData["comp_id"] = "CSL0000";
            fixtureData["group_id"] = "CGL0000";
            fixtureData["hash_id"] = "dummy";
            fixtureData["live"] = liveState;
            fixtureData["match_id"] = "dummy";
            fixtureData["timestamp"] = UtilTime.GetCurrentTimestamp() + timeDiff;

            fixtureList.Add(fixtureData);
            clubNameList.Add("PRO1001", "Dummy Home");
            clubNameList.Add("PRO1002", "Dummy Away");
            compNameList.Add("CGL0000", "Dummy Comp");
        }

        Dictionary<string, object> mainModel = new Dictionary<string, object>();
        mainModel["season_id"] = "1";
        // The season is made to end one day from now, so the fake fixture
        // always falls inside the season.
        mainModel["end_season"] = UtilTime.GetCurrentTimestamp() + UtilTime.ONE_DAY_SECS;
        mainModel["club_name"] = clubNameList;
        mainModel["comp_fullname"] = compNameList;
        mainModel["fixtures_data"] = fixtureList;

        // The dictionaries are serialized and parsed back so they become the JObject that
        // syncClubFixtures takes.
        string dummyData = Newtonsoft.Json.JsonConvert.SerializeObject(mainModel);
        ClubFixtureGetter.GetInstance().syncClubFixtures(Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(dummyData));

        HomeScreen.CheckFixtures();
    }
    
	/// <summary>
	/// Also clears the press-conference match ID, so no stale match stays linked once the panel has
	/// no fixture.
	/// </summary>
	public void clearData()
	{
		hasData = false;
		matchData = null;
		currPhase = UtilCompetition.PHASE_NONE;
		nextTime = null;

		PressConferenceGetter.GetInstance().matchID = string.Empty;
	}

	/// <summary>
	/// Stores state only; nothing changes on screen until refresh. _matchData must not be null,
	/// since its matchID is read at once below.
	/// </summary>
	public void setData(BaseCompetitionData.ClubFixturesData _matchData, string _nameHome, string _nameAway, int _phase, int[] _timeLeft)
	{
		hasData = true;

		matchData = _matchData;
		nameHome = _nameHome;
		nameAway = _nameAway;
		currPhase = _phase;
		nextTime = _timeLeft;

		PressConferenceGetter.GetInstance().matchID = matchData.matchID;
	}

	/// <summary>
	/// A nextSeasonTime of -1 leaves nextTime null, and then the no-fixture layout shows an empty
	/// next-season label.
	/// </summary>
	public void setNextSeason(int nextSeasonTime)
	{
		hasData = false;
		matchData = null;
		currPhase = UtilCompetition.PHASE_NONE;
		if (nextSeasonTime != -1)
		{
			nextTime = new int[2] { -1, nextSeasonTime };
		}
		else
		{
			nextTime = null;
		}
	}

	/// <summary>
	/// setDefault runs first so that bars, colours and containers left over from a previous phase
	/// do not remain on screen.
	/// </summary>
	private void updatePhaseStatus()
    {
        setDefault();
        switch (currPhase)
        {
            // With no club the contract menu is shown; with a club but no fixture, the no-match
            // container is shown.
            case UtilCompetition.PHASE_NONE:
			{
				if (string.IsNullOrEmpty(UserSelf.GetInstance().clubDetails.clubID))
				{
					menuMatch.SetActive(false);
					menuContract.SetActive(true);

					fameNoClubLabel.text = UtilTextFormat.FormatNumber(UtilGeneral.GetContractFame());

					// Only x is reset; y and z keep their current values.
					Vector3 posLocal = blockFameContainer.transform.localPosition;
					posLocal.x = 0;
					blockFameContainer.transform.localPosition = posLocal;
				}
				else
				{
					containerAvailable.SetActive(false);
					containerNone.SetActive(true);

					if (nextTime != null)
					{
						// Index 1 holds the next season time stored by setNextSeason.
						string dateTxt = UtilTime.GetFormattedLocalTime(nextTime[1] , UtilTime.TimeFormat.DAY_ALL_WITHOUT_YEAR);
						labelNextSeason.text = string.Format(Localization.Get("0201 Match Desc2 - Next Season Time"), dateTxt);
					}
					else
					{
						labelNextSeason.text = string.Empty;
					}
				}
				break;
			}
            // Only this phase's bar is shown. It stays at the 1.0 fill from setDefault because
            // updateTimeLeft skips the fill for NEXTMATCH.
            case UtilCompetition.PHASE_NEXTMATCH:
                bannerCompetition.loadTexture(UtilCompetition.GetCompBanner(matchData.compID));
                iconCompetition.loadTexture(UtilCompetition.GetCompLogo(matchData.compID));

                applyPhaseColor(labelPhaseNextMatch);

                labelDescBottom.gameObject.SetActive(true);
                labelDescBottom.text = UtilTime.GetFormattedLocalTime(matchData.timestamp, UtilTime.TimeFormat.DAY_ALL_WITHOUT_YEAR);

                spriteBarNextMatch.gameObject.SetActive(true);
                spriteArrowNextMatch.gameObject.SetActive(true);
                currentBar = spriteBarNextMatch;

                updateTimeLeft();
                break;
            // The earlier bar is shown full. This phase's bar fills with time, and its arrow is
            // hidden.
            case UtilCompetition.PHASE_PREPARATION:
                bannerCompetition.loadTexture(BANNER_PREPARATION);
                iconCompetition.loadTexture(UtilCompetition.GetCompLogo(matchData.compID));

                applyPhaseColor(labelPhasePreparation);

                labelDescBottom.gameObject.SetActive(true);
                labelDescBottom.text = UtilTime.GetFormattedLocalTime(matchData.timestamp, UtilTime.TimeFormat.DAY_ALL_WITHOUT_YEAR);

                spriteBarNextMatch.gameObject.SetActive(true);

                spriteBarPreparation.gameObject.SetActive(true);
                spriteArrowPreparation.gameObject.SetActive(false);
                currentBar = spriteBarPreparation;

                updateTimeLeft();
                break;
            case UtilCompetition.PHASE_WAIT:
                bannerCompetition.loadTexture(BANNER_BUS_LEAVE);
                iconCompetition.loadTexture(UtilCompetition.GetCompLogo(matchData.compID));

                applyPhaseColor(labelPhaseBusLeave);

                labelDescBottom.gameObject.SetActive(true);
                labelDescBottom.text = UtilTime.GetFormattedLocalTime(matchData.timestamp, UtilTime.TimeFormat.DAY_ALL_WITHOUT_YEAR);

                spriteBarNextMatch.gameObject.SetActive(true);

                spriteBarPreparation.gameObject.SetActive(true);

                spriteBarBusLeave.gameObject.SetActive(true);
                spriteArrowBusLeave.gameObject.SetActive(false);
                currentBar = spriteBarBusLeave;

                updateTimeLeft();
                break;
            // All three phases share the full bar layout and end on the kick-off bar; they differ
            // only in banner and description text.
            case UtilCompetition.PHASE_LIVE:
            case UtilCompetition.PHASE_PREPARING:
            case UtilCompetition.PHASE_POSTPONED:
                if (currPhase == UtilCompetition.PHASE_PREPARING)
                {
                    blockPreparingAdditional.SetActive(true);

                    bannerCompetition.loadTexture(BANNER_KICK_OFF);
                    labelDescTop.text = Localization.Get("0201 Match Desc - Preparing");
					labelDescTop.color = UtilColor.GetInstance().colorMatchDescTopPreparing;

                    labelDescBottom.gameObject.SetActive(true);
                    labelDescBottom.text = Localization.Get("0201 Match Desc2 - Wait");
					labelDescBottom.color = UtilColor.GetInstance().colorMatchDescBtmPreparing;

                    // The kick-off bar stays empty because updateTimeLeft skips both fill and
                    // description for PREPARING.
                    spriteBarKickOff.fillAmount = 0f;
                }
                else if (currPhase == UtilCompetition.PHASE_POSTPONED)
                {
                    bannerCompetition.loadTexture(BANNER_POSTPONED);
					labelDescTop.text = Localization.Get("0201 Match Desc - Postponed"); ;
					labelDescTop.color = UtilColor.GetInstance().colorMatchDescTopPostponed;

                    labelDescBottom.gameObject.SetActive(false);
                    labelDescBottom.text = string.Empty;
                }
                else
                {
                    bannerCompetition.loadTexture(BANNER_KICK_OFF);
                    labelDescTop.text = Localization.Get("0201 Match Desc - Kick Off");
                    labelDescBottom.gameObject.SetActive(false);
                    labelDescBottom.text = string.Empty;
                }

                iconCompetition.loadTexture(UtilCompetition.GetCompLogo(matchData.compID));

                applyPhaseColor(labelPhaseKickOff);

                labelDescTop.gameObject.SetActive(true);

                spriteBarNextMatch.gameObject.SetActive(true);

                spriteBarPreparation.gameObject.SetActive(true);

                spriteBarBusLeave.gameObject.SetActive(true);

                spriteBarKickOff.gameObject.SetActive(true);
                // currentBar must be set before updateTimeLeft runs, since it writes
                // currentBar.fillAmount for LIVE and POSTPONED here.
                currentBar = spriteBarKickOff;

                updateTimeLeft();
                break;
            // clearData sets PHASE_NONE but does not redraw; the next refresh shows the no-match
            // layout.
            default:
                Debug.LogError("Invalid Home Item Match Phase [" + currPhase + "]");
                clearData();
                break;
        }
    }

    /// <summary>
    /// Per-phase flags choose which of the two updates run. NEXTMATCH updates only the description,
    /// PREPARATION and WAIT update both, LIVE and POSTPONED update only the fill, and PREPARING
    /// updates neither.
    /// </summary>
    public void updateTimeLeft()
    {
        bool isUpdateFill = true;
        bool isUpdateDesc = true;
        string pattern = string.Empty;
        switch (currPhase)
        {
            case UtilCompetition.PHASE_NEXTMATCH:
                pattern = "0201 Match Desc - Next Match";
                isUpdateFill = false;
                break;
            case UtilCompetition.PHASE_PREPARATION:
                pattern = "0201 Match Desc - Preparation";
                break;
            case UtilCompetition.PHASE_WAIT:
                pattern = "0201 Match Desc - Bus Leave";
                break;
            case UtilCompetition.PHASE_PREPARING:
                isUpdateDesc = false;
                isUpdateFill = false;
                break;
            case UtilCompetition.PHASE_LIVE:
            case UtilCompetition.PHASE_POSTPONED:
                isUpdateDesc = false;
                break;
            // PHASE_NONE and unknown phases stop here, so a null currentBar is never written.
            default:
                return;
        }

        if (nextTime != null)
        {
            int tsNow = UtilTime.GetCurrentTimestamp();

            // update desc
            if (isUpdateDesc)
            {
                // The countdown shows only before the end time; at or after it, the label is
                // cleared and hidden.
                if (!string.IsNullOrEmpty(pattern) && nextTime[1] > tsNow)
                {
                    // For example, nextTime[1] = 5000 and tsNow = 4400 format 600 as the time
                    // left.
                    string timeLeftTxt = UtilTime.GetFormattedTimeLeft(nextTime[1] - tsNow, UtilTime.TimeFormat.TIMELEFT);

					labelDescTop.text = string.Format(Localization.Get(pattern), timeLeftTxt);
                    labelDescTop.gameObject.SetActive(true);
                }
                else
                {
                    labelDescTop.text = string.Empty;
                    labelDescTop.gameObject.SetActive(false);
                }
            }
            
            // update fill amount
            if (isUpdateFill)
            {
                float amount = 0.0f;
                // Fill is elapsed time over the window length. With nextTime = {1000, 2000} and
                // tsNow = 1500, the fill is 500 / 1000 = 0.5. At or before the start, it stays 0.
                if (tsNow > nextTime[0])
                {
                    amount = (float)(tsNow - nextTime[0]) / (float)(nextTime[1] - nextTime[0]);
                }
                currentBar.fillAmount = amount;
            }
        }
        else
        {
            // Without a time window the description is hidden, but the bar keeps whatever fill its
            // phase case gave it.
            if (isUpdateDesc)
            {
                labelDescTop.text = string.Empty;
                labelDescTop.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns every widget to a neutral baseline: the match menu is shown, all phase labels are
    /// disabled-coloured, and all bars are full but hidden with their arrows shown.
    /// </summary>
    private void setDefault()
    {
		menuMatch.SetActive(true);
		menuContract.SetActive(false);

		containerAvailable.SetActive(true);
		containerNone.SetActive(false);

		labelPhaseNextMatch.applyGradient = false;
		labelPhasePreparation.applyGradient = false;
        labelPhaseBusLeave.applyGradient = false;
        labelPhaseKickOff.applyGradient = false;

		labelDescTop.color = UtilColor.GetInstance().colorMatchDescTopNormal;
		labelDescBottom.color = UtilColor.GetInstance().colorMatchDescBtmNormal;

		labelPhaseNextMatch.color = UtilColor.GetInstance().colorMatchPhaseDisabled;
		labelPhasePreparation.color = UtilColor.GetInstance().colorMatchPhaseDisabled;
        labelPhaseBusLeave.color = UtilColor.GetInstance().colorMatchPhaseDisabled;
        labelPhaseKickOff.color = UtilColor.GetInstance().colorMatchPhaseDisabled;

        // Bars start full, so bars for earlier phases that a case turns on read as finished.
        spriteBarNextMatch.fillAmount = 1.0f;
        spriteBarPreparation.fillAmount = 1.0f;
        spriteBarBusLeave.fillAmount = 1.0f;
        spriteBarKickOff.fillAmount = 1.0f;

        spriteBarNextMatch.gameObject.SetActive(false);
        spriteBarPreparation.gameObject.SetActive(false);
        spriteBarBusLeave.gameObject.SetActive(false);
        spriteBarKickOff.gameObject.SetActive(false);

        spriteArrowNextMatch.gameObject.SetActive(true);
        spriteArrowPreparation.gameObject.SetActive(true);
        spriteArrowBusLeave.gameObject.SetActive(true);

		blockPreparingAdditional.SetActive(false);
		
        currentBar = null;
    }

	/// <summary>
	/// Marks the given phase label as current with a gradient and the active colour; setDefault
	/// undoes both.
	/// </summary>
	private void applyPhaseColor(UILabel labelPhase)
	{
		labelPhase.applyGradient = true;
		labelPhase.color = UtilColor.GetInstance().colorMatchPhaseActive;
	}

	public void refresh()
	{
		// The press conference is enabled only while a fixture is stored.
		itemPressConf.activatePressConference(hasData);

		if (hasData)
		{
			logoClubHome.loadTexture(UtilClub.GetClubLogo(matchData.clubHome));
			logoClubAway.loadTexture(UtilClub.GetClubLogo(matchData.clubAway));

			labelNameHome.text = nameHome;
			labelNameAway.text = nameAway;

			itemPressConf.updateData(matchData.matchID);
		}

		// EventDelegate.Set replaces the onClick list, so repeated refreshes leave a single
		// goToScene handler.
		EventDelegate.Set(actionButton.onClick, goToScene);   

        updatePhaseStatus();
	}

    /// <summary>
    /// Routes the action button by phase. Preview and live routes check hasData, because matchData
    /// is null without a fixture.
    /// </summary>
    private void goToScene()
    {
		HomeScreen.CheckGuidingMatch();

        switch (currPhase)
        {
            case UtilCompetition.PHASE_NONE:
				if (string.IsNullOrEmpty(UserSelf.GetInstance().clubDetails.clubID))
				{
					// Without a club, the Quest screen opens while the club feature is locked, and
					// the Contract screen opens otherwise.
					string nextScene = UserSelf.GetInstance().isFeatureLocked("club") ?
										"0501 Quest Screen" :
										"1401 Contract Screen";
					ChangeScene.Go(nextScene);
				}
				else
				{
					ClubScreen.SubmenuNext = ClubScreen.SUBMENU_JERSEY;
					ChangeScene.Go("1101 Club Screen");
				}
                break;
            case UtilCompetition.PHASE_NEXTMATCH:
				if (matchData != null)
                {
                    // Opens the opponent: if the user's club is A and the fixture is A vs B,
                    // clubHome equals the user's club, so B's profile opens.
                    string clubID = matchData.clubHome == UserSelf.GetInstance().clubDetails.clubID ? 
                                    matchData.clubAway : matchData.clubHome;

                    UtilGeneral.OpenClubProfile(clubID);
                }
                break;
            case UtilCompetition.PHASE_PREPARATION:
            case UtilCompetition.PHASE_WAIT:
            case UtilCompetition.PHASE_PREPARING:
            case UtilCompetition.PHASE_POSTPONED:
                if (!hasData)
                {
                    return;
                }

                PreviewScreen.SetMatch(matchData);
                ChangeScene.Go("1014 Preview Match");
                break;
            case UtilCompetition.PHASE_LIVE:
                // The live match opens only when the fixture's live state is above LIVE_NONE;
                // otherwise the click does nothing.
                if (hasData && matchData.live > UtilCompetition.LIVE_NONE)
                {
					UserSelf us = UserSelf.GetInstance();
                    MatchController.SetUpMatchComp(us.userID, us.clubDetails.clubID, matchData.hashID, false);
                    ChangeScene.Go("1012 Match Screen");
                }
                break;
        }
    }
}
