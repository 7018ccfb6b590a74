/*
 * Drives the home navigation strip: a clock with a day-period texture that refreshes once per
 * timestamp change, and a slide-out panel toggled by the sound button and closed by a full-area
 * collider. It also wires the help, achievements and options buttons. The achievements button
 * shows a loading indicator that both its success and failure callbacks turn off, and failure also
 * opens an error popup. In debug mode with a tweener set, a copy of the options button is added to
 * open the debug menu.
 */
using UnityEngine;

public class HomeHeaderNavi : MonoBehaviour {
    private const string ACHIEVEMENT_ERROR_FORMAT = "You must enable {0} to load achievements";
    private const string ACHIEVEMENT_ERROR_TITLE_FORMAT = "{0} Failed";

    public UILabel timeLabel;
	public UITextureSwitcher timeTexture;

	public UITweener tweener;
	public PlaySoundToggle playSound;
	
	public GameObject boxCollider;
	
	public UIButton btnHelp;
	public UIButton btnAchievement;
	public UIButton btnOption;
    public UISprite iconAchievement;

    /// <summary>
    /// Tracks whether the panel is slid out, so toggle knows which direction to play.
    /// </summary>
    private bool isShown = false;
	private int lastUpdate = 0;
	
	private PlatformManager platformManager;

    void Awake() {
		platformManager = PlatformManager.GetInstance();
	}
	
	void Start() {
		UIButton playSoundButton = playSound.GetComponent<UIButton>();
		
		EventDelegate.Set(playSoundButton.onClick, toggle);
		EventDelegate.Set(boxCollider.GetComponent<UIEventTrigger>().onClick, hide);
		
		EventDelegate.Set(btnHelp.onClick, showPopupHelp);
        EventDelegate.Set(btnAchievement.onClick, showAchievements);
		EventDelegate.Set(btnOption.onClick, showPopupOption);

        iconAchievement.spriteName = UtilGeneral.GetStoreIconSpriteName();
		
		if (this.tweener != null && ConfigBuild.DEBUG_MODE) {
			createDebugMode();
		}
	}
	
	void Update() {
		if (this.tweener != null) {
			int curr = UtilTime.GetCurrentTimestamp();
			// lastUpdate limits adjustTime to one call per change of the timestamp rather than one
			// per frame.
			if (this.lastUpdate != curr) {
				this.lastUpdate = curr;
				adjustTime();
			}
		}
	}
	
	private void adjustTime() {
        // The quoted newline in the custom format puts day and month on a separate line from the
        // time, and the timezone text is appended after it.
        timeLabel.text = UtilTime.GetFormattedLocalTime("dd MMM'\n'HH:mm    ") + UtilTime.GetStrTimezone();
		
		UtilTime.DayTime dayTime = UtilTime.GetDayTime();
		switch (dayTime) {
			case UtilTime.DayTime.MORNING:
				timeTexture.loadTexture("general_time_day_01");
				break;
			case UtilTime.DayTime.EVENING:
				timeTexture.loadTexture("general_time_evening_01");
				break;
			default:
				timeTexture.loadTexture("general_time_night_01");
				break;
		}
	}
	
	private void toggle() {
		if (isShown) {
			hide();
		} else {
			show();
		}
	}
	
	/// <summary>
	/// The collider is active only while the panel is shown, so a click anywhere on it hides the
	/// panel again.
	/// </summary>
	private void show() {
		this.isShown = true;
		this.boxCollider.SetActive(true);
		this.tweener.PlayForward();
		this.playSound.playForward();
	}
	
	private void hide() {
		this.isShown = false;
		this.boxCollider.SetActive(false);
		this.tweener.PlayReverse();
		this.playSound.playReverse();
	}
	
	private void showPopupHelp() {
		HelpPopup.ShowHelp();
	}
	
    private void showAchievements() {
        MainLoader.ShowLoading(true, true);
    
        platformManager.showAchievements(onSuccessShowAchievements, onFailedShowAchievements);
    }

    private void onSuccessShowAchievements()
    {
        MainLoader.ShowLoading(true, false);
    }

    private void onFailedShowAchievements()
    {
        MainLoader.ShowLoading(true, false);

        // The same store name fills both the title format and the message format.
        string store = "Google PlayService";

        GeneralPopup.ShowErrorPopup(string.Format(ACHIEVEMENT_ERROR_TITLE_FORMAT, store), string.Format(ACHIEVEMENT_ERROR_FORMAT, store), Localization.Get("0000 Confirmation - OK"));
    }
	
	private void showPopupOption() {
		UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Options");
	}
	
	private void createDebugMode() {
		// The clone sits 82 units below the options button under the same parent, with its own
		// label and a DebugMode click handler.
		Vector3 p = this.btnOption.transform.localPosition + new Vector3(0, -82, 0);
		GameObject go = UtilGeneral.ShowPrefab(this.btnOption.gameObject, this.btnOption.transform.parent, p);
		UIButton button = go.GetComponent<UIButton>();
		DebugMode dm = go.AddComponent<DebugMode>();
		
		go.name = "Button Nav - Debug";
		go.GetComponentInChildren<UILabel>().text = "Debug Mode";
		
		EventDelegate.Set(button.onClick, dm.showDebugMenu);
	}
}
