/*
 * Draws an IMGUI debug overlay: an optional FPS readout and a menu whose screen is chosen by the
 * state field. showDebugMenu opens the menu and disables every enabled BoxCollider, remembering
 * them so hideDebugMenu can re-enable exactly those. Buttons drawn in OnGUI move between
 * confirmation and text-input states, and the data-changing actions end in STATE_RESTART. That
 * state hides the menu and shows the relogin popup on the next GUI pass. Typed values share the
 * uid field.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public class DebugMode : MonoBehaviour
{
	const int STATE_NONE = 0;
	const int STATE_MENU = 1;
	const int STATE_RESTART = 2;
	const int STATE_LOADING = 3;
	const int STATE_SKIP = 4;
	const int STATE_LOCALFRESH = 5;
	const int STATE_MATCH = 7;
	const int STATE_EDITOR = 9;
	const int STATE_LOCALRESET = 10;
	const int STATE_MATCHSCENE = 11;
	const int STATE_SWITCH = 12;
	const int STATE_SWITCHINPUT = 13;
	const int STATE_ASSET = 14;
	const int STATE_ASSETINPUT = 15;
	const int STATE_TUTORIAL = 16;
	const int STATE_TUTORIALINPUT = 17;

/// <summary>
/// When true, Update averages frame time and OnGUI draws the result in the top-right corner.
/// </summary>
public bool showFPS = false;
public int fpsMarginRight = 0;
public int fpsMarginTop = 0;
float timeSum = 0f;
int timeCount = 0;
string timeLabel = string.Empty;
Rect rectFPS;
Rect rectFPS2;

GUIStyle style;
Texture boxTexture;
	/// <summary>
	/// Holds one of the STATE_ constants; 0 (STATE_NONE) means the menu is closed and only the FPS
	/// readout may be drawn.
	/// </summary>
	int state;
	Rect rectInfo;
	Rect rectButtonLeft;
	Rect rectButtonRight;
	string labelInfo;
	string labelYes = "Yes";
	string labelNo = "No";
	
	Rect rectMenu;
	Rect rectAct1;
	Rect rectAct2;
	Rect rectAct3;
	Rect rectAct4;
	Rect rectAct5;
	Rect rectAct6;
	Rect rectAct7;
	Rect rectAct8;
	Rect rectClose;
	string labelMenu;
	string labelAct1;
	string labelAct2;
	string labelAct3;
	string labelAct4;
	string labelAct5;
	string labelAct6;
	string labelAct7;
	string labelAct8;
	string labelClose;
	string labelRestart;

	/// <summary>
	/// Colliders this menu switched off, kept so hideDebugMenu turns back on only those and not
	/// ones that were already disabled.
	/// </summary>
	List<BoxCollider> allCollider;

	void Awake()
	{
		
		style = GUIStyle.none;
		style.fontSize = 20;
		style.fontStyle = FontStyle.Bold;
		style.normal.textColor = new Color(1f,1f,1f);

		timeSum = 0f;
		timeCount = 0;
		timeLabel = string.Empty;

		// Positions are fixed here from the screen width at Awake, so the inspector margins apply
		// as they are at that moment; width 1280 and margin 0 put the box at x 1130.
		rectFPS = new Rect(Screen.width - 150 - fpsMarginRight, fpsMarginTop, 150, 40);
		rectFPS2 = new Rect(Screen.width - 130 - fpsMarginRight, fpsMarginTop + 10, 130, 30);

		rectButtonLeft = new Rect(150,300,100,50);
		rectButtonRight = new Rect(350,300,100,50);

		rectMenu = new Rect(100,0,400,430);
		labelMenu = "FSMobile Debug Mode\n============================\nHello, ";
		// The greeting reads UserSelf once, at Awake, so later name changes do not show in it.
		labelMenu += UserSelf.GetInstance().nameFirst + " " + UserSelf.GetInstance().nameLast;
		labelMenu += "\n============================\nSelect Action:";

		labelClose = "Close Debug Menu";
		labelRestart = "Process Completed\n\nPlease Restart App Now";

		rectAct1 = new Rect(110,100,190,60);
		rectAct2 = new Rect(300,100,190,60);
		rectAct3 = new Rect(110,160,190,60);
		rectAct4 = new Rect(300,160,190,60);
		rectAct5 = new Rect(110,220,190,60);
		rectAct6 = new Rect(300,220,190,60);
		rectAct7 = new Rect(110,280,190,60);
		rectAct8 = new Rect(300,280,190,60);
		rectClose = new Rect(100,370,400,60);

		labelAct1 = "Open Editor";
		labelAct2 = "Switch Local Data";
		labelAct3 = "Delete Local Data";
		labelAct4 = "Debug Match View";
		labelAct5 = "Set Asset Version";
		labelAct6 = "Relogin";
		labelAct7 = "Set Tutorial";
		labelAct8 = "Reset Local Dota\n(User Still Intact)";

		allCollider = new List<BoxCollider>();

		// A 1x1 black texture stretched behind the FPS label and every menu screen; OnGUI draws
		// nothing while it is null.
		Texture2D t = new Texture2D(1,1, TextureFormat.ARGB32, false);
		t.SetPixel(0,0,Color.black);
		t.Apply();
		boxTexture = t;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(showFPS)
		{
			timeSum += Time.deltaTime;
			timeCount++;
			// The label updates after 31 frames: 31 frames over 0.5 s give FPS : 62.
			if(timeCount > 30)
			{
				timeLabel = "FPS : " + Math.Round(timeCount/timeSum,2).ToString();
				timeSum = 0f;
				timeCount = 0;
			}
		}

	}

	public void showDebugMenu()
	{
		// Acts only from the closed state, so a second call while the menu is open does not
		// collect colliders again.
		if(state == STATE_NONE)
		{
			BoxCollider[] cols = FindObjectsOfType<BoxCollider>();
			foreach(BoxCollider c in cols)
			{
				if(c.enabled)
				{
					allCollider.Add(c);
					c.enabled = false;
				}
			}
			state = STATE_MENU;
		}
	}

	public void hideDebugMenu()
	{
		foreach(BoxCollider c in allCollider)
		{
			// Colliders destroyed while the menu was open compare equal to null in Unity and are
			// skipped.
			if(c != null && c.gameObject != null)
			{
				c.enabled = true;
			}
		}
		allCollider.Clear();

		state = STATE_NONE;
	}

	void resetData()
	{
		resetData(false);
	}

	void resetData(bool retainUserData)
	{
		if(retainUserData)
		{
			// The user ID and GUID are read before DeleteAll and written back, so only the other
			// saved keys are lost.
			string userId = UserPersistence.GetUserID();
			string userGuid = UserPersistence.GetGUID();
			PlayerPrefs.DeleteAll();
			UserPersistence.SetUserIDAndGUID(userId, userGuid);
		}
		else
		{
			PlayerPrefs.DeleteAll();
		}
		state = STATE_RESTART;
	}

	void switchData()
	{
		// Writes the typed values over the stored login keys; they take effect after the app
		// restarts.
		PlayerPrefs.SetString("user_id", uid);
		PlayerPrefs.SetString("guid", guid);
		PlayerPrefs.Save();
		state = STATE_RESTART;
	}

	void setAssetVersion()
	{
		// int.Parse throws on text that is not a whole number, in which case state is not changed
		// and the input screen stays.
		int newVersion = int.Parse(uid);

		ExtendedAssetManager am = ExtendedAssetManager.GetInstance();
		am.versionNumber = newVersion;
		am.saveExtended();

		state = STATE_RESTART;
	}

	void setTutorialKey()
	{
		int newValue = int.Parse(uid);

		UserPersistence.UserTutorial ut = UserPersistence.GetInstance().tutorial;
		// The stored value is the input minus one: entering 3 sets introGoalsDone to 2.
		ut.introGoalsDone = newValue - 1;
		ut.saveData(true);

		state = STATE_RESTART;
	}
	
	string UrlEditor = "https://admin.example/tools/";
	
	/// <summary>
	/// uid holds whichever text the current input screen edits: user ID, asset version or tutorial
	/// key.
	/// </summary>
	string uid;
	string guid;
	string tutorialID;
	
	void OnGUI()
	{
		if(boxTexture != null)
		{
			if(showFPS)
			{
				GUI.DrawTexture (rectFPS, boxTexture, ScaleMode.StretchToFill);
				GUI.Label(rectFPS2, timeLabel, style);
			}
			
			if(state == STATE_MENU)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelMenu);
				if(GUI.Button(rectAct1, labelAct1))
				{
					labelInfo = "FSMobile Debug Mode\n============================\n\n";
					labelInfo += "Editor can be used to add items and other things to user\n\n";
					labelInfo += "Browser will be opened after you select OK\n\n";
					labelInfo += "Are you sure you want to open editor?";
					state = STATE_EDITOR;
				}
				if(GUI.Button(rectAct2, labelAct2))
				{
					labelInfo = "FSMobile Debug Mode\n============================\n\n";
					labelInfo += "Player will switch to target user data\n\n";
					labelInfo += "Input will be shown after you press OK\n\n";
					labelInfo += "Please put the parameters correctly\n\n";
					labelInfo += "You need to restart App after process completed\n\n";
					state = STATE_SWITCH;
				}
				if(GUI.Button(rectAct3, labelAct3))
				{
					labelInfo = "FSMobile Debug Mode\n============================\n\n";
					labelInfo += "All Local Data will be Deleted and you need to Re-Register\n\n";
					labelInfo += "Your character will still exist in server and can only be used again by using the account bind feature\n\n";
					labelInfo += "You need to restart App after process completed\n\n";
					labelInfo += "Are you sure you want to do this?";
					state = STATE_LOCALRESET;
				}
				if(GUI.Button(rectAct4, labelAct4))
				{
					labelInfo = "FSMobile Debug Mode\n============================\n\n";
					labelInfo += "Scene will be changed to Match View\n\n";
					labelInfo += "Viewed Match will be Debug Match\n\n";
					labelInfo += "Are you sure you want to do this?";
					state = STATE_MATCH;
				}
				if(GUI.Button(rectAct5, labelAct5))
				{
					labelInfo = "FSMobile Debug Mode\n============================\n\n";
					labelInfo += "Set Asset Version for Re-Downloading Patch or Full Asset\n\n";
					labelInfo += "Are you sure you want to do this?";
					state = STATE_ASSET;
				}
				if(GUI.Button(rectAct6, labelAct6))
				{
					// The menu is closed first so the colliders are enabled again before the popup
					// appears.
					hideDebugMenu();
					
					MainLoader.ShowReloginPopup("Test Relogin", "Just Press It");
				}
				if(GUI.Button(rectAct7, labelAct7))
				{
					labelInfo = "FSMobile Debug Mode\n============================\n\n";
					labelInfo += "Main Tutorial Will be Change According to Input\n\n";
					labelInfo += "Are you sure you want to do this?";
					state = STATE_TUTORIAL;
				}
				if(GUI.Button(rectAct8, labelAct8))
				{
					labelInfo = "FSMobile Debug Mode\n============================\n\n";
					labelInfo += "All Local Data except User Data will be Deleted\n\n";
					labelInfo += "Are you sure you want to do this?";
					state = STATE_LOCALFRESH;
				}
				if(GUI.Button(rectClose, labelClose))
				{
					hideDebugMenu();
				}
			}
			else if(state == STATE_EDITOR)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				// Yes opens the browser but leaves this screen showing; only No returns to the
				// menu.
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					Application.OpenURL(UrlEditor);
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_SWITCH)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					// Placeholder prompts are put in the fields and are saved as they are if not
					// replaced before Yes.
					uid = "Input UID Here";
					guid = "Input GUID Here";
					state = STATE_SWITCHINPUT;
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_SWITCHINPUT)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				// The text fields reuse the first and third action-button rectangles; this screen
				// has only a Yes button.
				uid = GUI.TextField(rectAct1, uid);
				guid = GUI.TextField(rectAct3, guid);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					switchData();
				}
			}
			else if(state == STATE_ASSET)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					uid = "Input Asset Version Here";
					state = STATE_ASSETINPUT;
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_ASSETINPUT)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				uid = GUI.TextField(rectAct1, uid);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					setAssetVersion();
				}
			}
			else if(state == STATE_TUTORIAL)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					uid = "Input Tutorial Key Here";
					state = STATE_TUTORIALINPUT;
				}

				// Rect is a struct, so moving this copy 50 units down leaves the Yes button where
				// it is.
				Rect rectSkip = rectButtonLeft;
				rectSkip.y += 50f;
				if(GUI.Button(rectSkip, "Skip All\nTutorial"))
				{
					// The skip screen keeps showing the tutorial confirmation text, since
					// labelInfo is not changed here.
					state = STATE_SKIP;
				}
				
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_TUTORIALINPUT)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				uid = GUI.TextField(rectAct1, uid);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					setTutorialKey();
				}
			}
			else if(state == STATE_LOCALRESET)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					resetData();
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_MATCH)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					// Match setup runs first with empty values and again with fixed identifiers
					// after the menu is hidden, and then the match screen scene loads.
					MatchController.SetUpMatchComp(string.Empty,string.Empty,string.Empty,true);
					hideDebugMenu();
					
					MatchController.SetUpMatchComp("[bot]PRO1038M05",string.Empty,"AOTEST_AB0011",true);
					ChangeScene.Go("1012 Match Screen");
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_MATCHSCENE)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					MatchController.SetUpMatchComp(string.Empty,string.Empty,string.Empty,true);
					hideDebugMenu();
					Application.LoadLevel("1012 Match Cutscene");
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_SKIP)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					UserPersistence.UserTutorial data = UserPersistence.GetInstance().tutorial;
					// Raises introGoalsDone one step at a time through setIntroGoalsDone until
					// introGoalsComplete reports true.
					while(!data.introGoalsComplete)
					{
						data.setIntroGoalsDone(data.introGoalsDone + 1);
					}
					data.setGuidingClubActionWatchMatch(true);
					data.setGuidingMatchAction(true);
					data.setGuidingEquipments(true);
					
					// The restart popup appears on the next OnGUI pass, not in this one.
					state = STATE_RESTART;
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_LOCALFRESH)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
				if(GUI.Button(rectButtonLeft, labelYes))
				{
					resetData(true);
				}
				if(GUI.Button(rectButtonRight, labelNo))
				{
					state = STATE_MENU;
				}
			}
			else if(state == STATE_LOADING)
			{
				GUI.DrawTexture (rectMenu, boxTexture, ScaleMode.StretchToFill);
				GUI.Box(rectMenu, labelInfo);
			}
			else if(state == STATE_RESTART)
			{
				// hideDebugMenu sets state back to none, so the popup is shown only once per
				// completed action.
				hideDebugMenu();
				
				MainLoader.ShowReloginPopup(labelRestart, "Restart");
			}
		}
	}

}
