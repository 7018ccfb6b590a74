/*
 * Keeps one persistent scene object that other code reaches through static methods to run
 * coroutines, toggle two loading overlays and show a one-button system popup. A newer instance
 * replaces an earlier one in Awake: it stops the old one's coroutines and destroys the two request
 * singletons before taking over. Each frame it checks for a day change and, unless a relogin is
 * under way, stops all coroutines and offers a relogin that resets requests and reloads the splash
 * scene. Pausing schedules local notifications and resuming cancels them.
 */
using UnityEngine;
using System.Collections;

public class MainLoader : MonoBehaviour {

	// Singleton
	private static MainLoader Instance;

	public GameObject backLoading;
	public GameObject frontLoading;

	// Popup
	public GameObject systemPopup;
	public UIPlayTween tweenOpen;
	public UIPlayTween tweenClose;

	public UILabel titleLabel;
	public UILabel infoLabel;
	public UILabel buttonLabel;

	/// <summary>
	/// Every static entry point goes through Instance, so none can be used before some Awake has
	/// set it; before that the call throws a NullReferenceException.
	/// </summary>
	public static void StartSystemCoroutine(IEnumerator routine) {
		Instance.StartCoroutine(routine);
	}

	public static void StopSystemCoroutine(IEnumerator routine) {
		Instance.StopCoroutine(routine);
	}

	public static void ShowReloginPopup(string title, string description) {
		ShowSystemPopup(title, description, Localization.Get("0000 Confirmation - Relogin"), Relogin);
	}

	public static void ShowSystemPopup(string title, string description, string button, EventDelegate.Callback action) {
		Instance.showSystemPopup(title, description, button, action, false);
	}

	public static void ShowSystemPopupBlocking(string title, string description, string button, EventDelegate.Callback action) {
		Instance.showSystemPopup(title, description, button, action, true);
	}

	public static void ShowLoading(bool isFront, bool show) {
		Instance.applyLoading(isFront, show);
	}

	private static void Relogin() {
		ActionRequest.GetInstance().reset();
		Instance.StopAllCoroutines();
		SplashScreen.FlagRelogin = true;
		Application.LoadLevel("0101 Splash Screen");
	}

	void Awake() {
		if(Instance != null) {
			ActionRequest.Destroy();
			LoginRequest.Destroy();
			// Coroutines run on the old instance, so they are stopped before its object is
			// destroyed; DontDestroyOnLoad then keeps only the newest one across scene loads.
			Instance.StopAllCoroutines();
			Destroy(Instance.gameObject);
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		// On a day change every running coroutine is stopped and the relogin popup is shown, unless
		// a relogin is already under way (the old day is kept until the splash resets it).
		if(UtilTime.IsDiffDay() && !SplashScreen.FlagRelogin) {
			StopAllCoroutines();
			ShowReloginPopup(Localization.Get("0000 Relogin - Title"), Localization.Get("0000 Relogin - Info"));
		}

		if(ConfigBuild.DEBUG_MODE && Input.GetKey(KeyCode.Z) && Input.GetKey(KeyCode.X) && Input.GetKey(KeyCode.C)) {
			DebugMode debug = GetComponent<DebugMode>();
			if(debug == null) debug = gameObject.AddComponent<DebugMode>();

			debug.showDebugMenu();
		}
	}

	void OnApplicationPause(bool paused) {
		if(paused) {
			UtilLocalNotifications.ScheduleNotifications();
		}else {
			UtilLocalNotifications.CancelAllNotifications();
		}
	}

	public void showSystemPopup(string title, string description, string button, EventDelegate.Callback action, bool blocking) {
		titleLabel.text = title;
		infoLabel.text = description;
		buttonLabel.text = button;

		UIButton buttonClose = tweenClose.GetComponent<UIButton>();
		// Both delegate lists are cleared first, so a callback left from an earlier popup cannot
		// fire on this one.
		EventDelegate.Set(buttonClose.onClick, (EventDelegate)null);
		EventDelegate.Set(tweenClose.onFinished, (EventDelegate)null);

		// In blocking mode the action is bound to the close button's click and hideSystemPopup is
		// not added, so nothing here deactivates the popup. Otherwise the close tween plays on
		// click, and the action and then hideSystemPopup run once it finishes.
		if(blocking) {
			tweenClose.trigger = AnimationOrTween.Trigger.OnActivate;
			EventDelegate.Set(buttonClose.onClick, action);
		}else {
			tweenClose.trigger = AnimationOrTween.Trigger.OnClick;
			EventDelegate.Set(tweenClose.onFinished, action);
			EventDelegate.Add(tweenClose.onFinished, hideSystemPopup);
		}

		systemPopup.SetActive(true);
		tweenOpen.Play(true);
	}

	public void hideSystemPopup() {
		systemPopup.SetActive(false);
	}

	public void applyLoading(bool isFront, bool show) {
		if(isFront) {
			frontLoading.SetActive(show);
		}else {
			backLoading.SetActive(show);
		}
	}
}
