/*
 * Plain singleton that moves between scenes through an intermediate transition scene and keeps a
 * back stack of scene names. gotoScene runs a time-limit check, blocks further transitions, plays
 * the start clip, and records the target; the start clip's finish loads the transition scene.
 * gotoActualScene must be run as a coroutine. It plays the still clip, loads the target
 * asynchronously, and plays the end clip. The end clip's finish hides the overlay and allows
 * transitions again. gotoPreviousScene pops the stack and navigates without pushing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


//Singleton
public class SceneManager
{
	private const string ANIM_START = "transition_animation_start_new";
	private const string ANIM_STILL = "transition_animation_still_new";
	private const string ANIM_END = "transition_animation_end_new";

	private static SceneManager Instance;
	
	private List<string> sceneList;
	public GeneralTransition transition;
	
	private string actualScene;
	private bool isTransitionAllowed;


	public SceneManager()
	{
		this.sceneList = new List<string>();;
		this.isTransitionAllowed = true;
		this.transition = GeneralTransition.GetInstance();
	}
	
	public static SceneManager GetInstance()
	{
		if(Instance==null)
		{
			Instance = new SceneManager();
		}
		return Instance;
	}
	
	/// <summary>
	/// Only the static reference is dropped; the next GetInstance builds a fresh instance with an
	/// empty stack.
	/// </summary>
	public static void Destroy()
	{
		Instance = null;
	}

	public void clearScene()
	{
		sceneList.Clear();
	}
	public void resetToSceneHome()
	{
		clearScene();
		pushScene("0201 Home Screen");
	}

	public bool gotoPreviousScene()
	{
		// A request made during a transition is swallowed but still reports true; false means the
		// stack was empty.
		if (!isTransitionAllowed)
		{
			return true;
		}

		int sceneCount = sceneList.Count;
		if ( sceneCount > 0 )
		{
			// With a stack of [Home, Shop], this navigates to Shop and leaves [Home].
			string sceneName = sceneList[sceneCount - 1];
			sceneList.RemoveAt(sceneCount - 1);
			gotoScene(sceneName, false);
			return true;
		}

		return false;
	}

	public IEnumerator gotoActualScene()
	{
		playTransitionAnim(ANIM_STILL, null);

		AsyncOperation asyncOp = Application.LoadLevelAsync(actualScene);
		yield return asyncOp;

		// Three end-of-frame waits come after the load completes and before the end clip starts.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		playTransitionAnim(ANIM_END, new EventDelegate(actualSceneLoaded));
		
	}

	public void gotoScene(string sceneName)
	{
		gotoScene(sceneName, true);
	}

	public void gotoScene(string sceneName, bool addSceneToList)
	{
		// Going to the current scene, or any call during a transition, returns without effect.
		if ( Application.loadedLevelName == sceneName || !isTransitionAllowed )
			return;

		// The limit check is skipped on the splash and transition scenes.
		if ( Application.loadedLevelName != "0101 Splash Screen" && Application.loadedLevelName != "0105 Scene Transition" )
		{
			string limitInfo = UserPersistence.GetAppsLimitInfo();
			// The stored limit info is decrypted with the public key and parsed as JSON holding
			// urlAction and timeLimit.
			string limitJson = UtilCryptoRsa.RsaDecryptWithPublic(limitInfo, UtilGeneral.PublicKeyRSA);
			JObject limitData = JsonConvert.DeserializeObject<JObject>(limitJson);
			string urlAction = (string)limitData["urlAction"];
			int timeLimit = (int)limitData["timeLimit"];
			bool isUrlChanged = !string.IsNullOrEmpty(urlAction) && "https://api-main.example/build_23/code/actionrequest.php" != urlAction;
			// A time limit applies only when positive, and it is exceeded if either timestamp
			// source is past it.
			bool isExpired = timeLimit > 0 && (UtilTime.GetCurrentTimestamp() > timeLimit || UtilTime.GetDeviceTimestamp() > timeLimit);
			if ( isExpired || isUrlChanged )
			{
				MainLoader.ShowSystemPopupBlocking(Localization.Get("0000 Notice - Title"), Localization.Get("0000 Notice - Limited Time"), Localization.Get("0000 Confirmation - OK"), null);
				UtilGeneral.ClearExtractedAssets();
				// A blocked transition returns before isTransitionAllowed is cleared, so later
				// attempts are checked again.
				return;
			}
		}

		// Cleared before anything else, so repeated calls are ignored until actualSceneLoaded
		// runs.
		this.isTransitionAllowed=false;

		playTransitionAnim(ANIM_START, new EventDelegate(loadTransitionScene));
		
		if(addSceneToList)
		{
			// The scene being left is pushed, so a later gotoPreviousScene returns to it.
			pushScene(Application.loadedLevelName);
		}

		if (sceneName == "0201 Home Screen")
		{
			// This clear runs after the push, so arriving at Home always leaves an empty back
			// stack.
			this.clearScene();
			UserPersistence.PassPersistanceDelay();
		}
		
		actualScene = sceneName;
		if ( !sceneName.Equals("0103 Loading Screen") )
		{
			// Side loading is cancelled for every target except the loading screen.
			ActionRequest.GetInstance().cancelAllSideLoading();
		}

		handleAccessedFeature (sceneName);
	}
	
	private void playTransitionAnim(string clipName, EventDelegate onFinished)
	{
		if(transition == null)
			return;
		
		transition.gameObject.SetActive(true);
		transition.control.clipName = clipName;
		// Earlier callbacks are removed so that the previous clip's finish handler does not run
		// again.
		transition.control.onFinished.Clear();
		if (onFinished != null)
			transition.control.onFinished.Add(onFinished);
		transition.control.Play(true, false);

		switch (clipName)
		{
		case ANIM_START:
			transition.playSoundStart();
			break;
		case ANIM_END:
			transition.playSoundEnd();
			break;
		}
	}
	
	private void pushScene(string name)
	{
		sceneList.Add(name);
	}
	
	private void loadTransitionScene()
	{
		Application.LoadLevel("0105 Scene Transition");
	}
	
	private void actualSceneLoaded()
	{
		transition.gameObject.SetActive(false);
		isTransitionAllowed=true;
	}

	private void handleAccessedFeature( string sceneName) {
		// Only these scenes are recorded as accessed features; any other name is ignored.
		switch (sceneName) {
		case "1101 Club Screen":
		case "1401 Contract Screen":
		case "1201 Competition Screen":
		case "0501 Quest Screen":
		case "0301 Training Screen":
		case "0401 Challenge Screen":
		case "1501 Sidejob Screen":
		case "2301 Gift Box Screen":
		case "0601 Lottery Screen":
		case "1301 Shop Equipment Screen":
		case "1901 Premiums":
		case "1601 Friendly Match":
			UserPersistence.GetInstance().feature.setAccessedFeature (sceneName);
			break;
		}
	}
}
