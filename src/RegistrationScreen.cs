/*
 * Drives a four-step character creation flow (avatar look, starting position, name, then a
 * summary), with currentScreen choosing which screen in screenList is shown and adjustScreen
 * reapplying camera, pose, footer and progress for that step. Avatar toggles under
 * containerAvatars write codes into one shared avatar object, and the mannequin model is redrawn
 * from it on each change. The name step advances only after the server accepts the name in
 * onRegisterNameComplete. The summary step sends avatar and position, reloads the user's data and
 * then moves to the next intro scene. startCreate must run before position visuals and poses
 * appear, since both wait for the model to be active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

public class RegistrationScreen : MonoBehaviour
{
	/// <summary>
	/// Step indices for currentScreen; they also index screenList and, from 1 upward, progressList.
	/// </summary>
	public const int SCREEN_HAIRSKIN = 0;
	public const int SCREEN_STARTPOS = 1;
	public const int SCREEN_INPUTNAME = 2;
	public const int SCREEN_SUMMARY = 3;
	
	/// <summary>
	/// Position indices; they must follow the order of startPosToggleList, because onStartPosChange
	/// stores a toggle's list index as idxStartPos.
	/// </summary>
	public const int IDXPOS_GKP = 0;
	public const int IDXPOS_DEF = 1;
	public const int IDXPOS_MID = 2;
	public const int IDXPOS_FWD = 3;

	public MannequinModel charModel;
	
	public GameObject menuRegistration;
	
	public GameObject containerAvatars;
	public GameObject popupObject;
	
	public UIPlayAnimation siluetAnim;
	public GameObject startInfo;
	public GeneralFooter footer;
	
	public List<GameObject> screenList;
	public List<GameObject> progressList;
	public UILabel finishLabel;
	
	public UIButton camToggleButton;
	public UISprite camToggleSprite;
	public UIPlayAnimation camAnim;
	public UIPlayTween charTween;
	
	public List<UIToggle> startPosToggleList;
	public UILabel startPosTitleLabel, startPosDescLabel;
	public UISprite startPosSprite;
	public GameObject startPosParent, startPosStatsParent;
	public EquipmentDetailMedium startEquip;
	
	public UIInput nameFirstInput, nameLastInput;
	public UISprite nameFirstChecklist;
	public GameObject nameFirstError;
	public UISprite nameLastChecklist;
	public GameObject nameLastError;
	
	public UILabel reviewNameLabel, reviewPosition;
	public GameObject reviewPosStatsParent;

	private BaseSystemConfig.ConfigIntroTutorial confIntroTutorial;

	private int currentScreen;

	/// <summary>
	/// True while the head zoom is played forward; onCamToggle flips it before using it, so callers
	/// set the opposite of the state they want.
	/// </summary>
	private bool camToggleValue;
	/// <summary>
	/// Records whether the summary zoom was played forward, so that onCamSummary(false) only
	/// reverses it when it is active.
	/// </summary>
	private bool camSummary;
	
	private BaseUser.UserAvatar avatar;
	/// <summary>
	/// Stays 0, the goalkeeper index, until a position toggle turns on.
	/// </summary>
	private int idxStartPos;
	
	private bool isNameFirstValid, isNameLastValid;
	private string nameFirst = string.Empty;
	private string nameLast = string.Empty;
	private bool nameFirstSelected, nameLastSelected;
	/// <summary>
	/// Stat codes of the chosen position, filled by doStartPosChange and shown again on the
	/// summary.
	/// </summary>
	private List<string> focusStats;
	
	private UtilColor color;
	
	/// <summary>
	/// Category of the starting equipment last put on the model, which removeBonusEquip takes off;
	/// empty means nothing has been put on yet.
	/// </summary>
	private string lastEquipCategory = string.Empty;
	
	void Start ()
	{
		UtilAnalytics.TrackFunnelActionIntro("Registration");
		
		confIntroTutorial = SystemConfig.GetInstance ().config.confIntroTutorial;
		
		color = UtilColor.GetInstance ();
		avatar = new BaseUser.UserAvatar ();
		
		// Each AvatarCode toggle is tied to the handler for its part, and a toggle that starts
		// active gives the avatar its initial code for that part.
		AvatarCode[] avatarCodes = containerAvatars.GetComponentsInChildren<AvatarCode> ();
		foreach (AvatarCode code in avatarCodes)
		{
			UIToggle toggle = code.GetComponent<UIToggle> ();
			switch (code.part)
			{
				case AvatarCode.Parts.Head:
					EventDelegate.Set (toggle.onChange, onHeadChange);
					if (toggle.startsActive)
					{
						Debug.Log ("active : " + toggle.name);
						avatar.head = code.code;
					}
					
					break;
				
				case AvatarCode.Parts.SkinColor:
					EventDelegate.Set (toggle.onChange, onSkinColorChange);
					if (toggle.startsActive)
					{
						Debug.Log ("active : " + toggle.name);
						avatar.skincolor = code.code;
					}
					
					break;

				case AvatarCode.Parts.Hair:
					EventDelegate.Set (toggle.onChange, onHairChange);
					if (toggle.startsActive)
					{
						Debug.Log ("active : " + toggle.name);
						avatar.hair = code.code;
					}

					break;
					
				case AvatarCode.Parts.HairColor:
					EventDelegate.Set (toggle.onChange, onHairColorChange);
					if (toggle.startsActive)
					{
						Debug.Log ("active : " + toggle.name);
						avatar.haircolor = code.code;
					}
					
					break;
			}
		}
		
		// adjustScreen runs here with currentScreen 0 while the model is still inactive, so its
		// pose call has no effect; startCreate sets the pose later.
		adjustHeadAndHair ();
		adjustScreen ();
		
		EventDelegate.Set (camToggleButton.onClick, onCamToggle);
		// Reset to false so that the call below flips it to true and plays the head zoom forward.
		camToggleValue = false;
		camSummary = false;
		onCamToggle ();
		
		foreach (UIToggle toggle in startPosToggleList)
		{
			EventDelegate.Set (toggle.onChange, onStartPosChange);
		}
		
		EventDelegate.Set (nameFirstInput.onChange, validateNameFirst);
		EventDelegate.Set (nameLastInput.onChange, validateNameLast);
		
		finishLabel.color = color.colorRegistrationProgress;
		
		// The model stays hidden until startCreate, which gates position visuals in
		// onStartPosChange and poses in adjustCharacterPose.
		siluetAnim.gameObject.SetActive (false);
		charModel.gameObject.SetActive (false);
		
		showStartInfo ();
	}
	
	void Update ()
	{
		// Polls focus each frame; when focus leaves a name field, the capitalized name kept by
		// validation is written back into that field. Only one branch runs per frame.
		if (UIInput.selection == nameFirstInput)
			nameFirstSelected = true;
		else if (UIInput.selection == nameLastInput)
			nameLastSelected = true;
		else if (nameFirstSelected)
		{
			formatNameFirst ();
			nameFirstSelected = false;
		}
		else if (nameLastSelected)
		{
			formatNameLast ();
			nameLastSelected = false;
		}
		
		// Registered every frame so the back button steps through the registration screens.
		BackSubMenu.OverrideBackButton (backRegistration);
	}
	
	public void showStartInfo ()
	{
		startInfo.SetActive (true);
	}
	
	/// <summary>
	/// Hides the intro info and popup, shows the menu and the model, then applies the avatar and
	/// the defender pose used on the first step.
	/// </summary>
	public void startCreate ()
	{
		popupObject.SetActive (false);
		startInfo.SetActive (false);
		menuRegistration.SetActive (true);
		charModel.gameObject.SetActive (true);

		adjustHeadAndHair ();
		adjustCharacterPose (IDXPOS_DEF);
	}
	
	public void prevScreen ()
	{
		// Nothing happens on the first step; backRegistration hands that case to the submenu back
		// stack instead.
		if (currentScreen > 0)
		{
			currentScreen--;
			playTweenGroup (currentScreen, false);
			adjustScreen ();
		}
	}
	
	public void nextScreen ()
	{
		// On the name step the index is not raised here; onRegisterNameComplete raises it once the
		// server accepts the name. On the summary step the registration request is sent and the
		// index stays at 3.
		if (currentScreen == SCREEN_INPUTNAME)
		{
			registerName ();
		}
		else if (currentScreen == SCREEN_SUMMARY)
		{
			registerAvatarAndPos ();
		}
		else if (currentScreen < SCREEN_SUMMARY)
		{
			currentScreen++;
		}
		
		// Runs after every branch, so on the name and summary steps it replays the tween for the
		// unchanged step.
		playTweenGroup (currentScreen, true);
		adjustScreen ();
	}
	
	private void backRegistration ()
	{
		if (currentScreen > 0)
			prevScreen ();
		else
			BackSubMenu.GetInstance ().backStackCheck ();
	}

	/// <summary>
	/// The four part handlers react only to the toggle that turns on, store its code in avatar and
	/// redraw the model.
	/// </summary>
	private void onHeadChange ()
	{
		if (UIToggle.current.value)
		{
			AvatarCode code = UIToggle.current.GetComponent<AvatarCode> ();
			avatar.head = code.code;
			
			adjustHeadAndHair ();
		}
	}
	
	private void onHairChange ()
	{
		if (UIToggle.current.value)
		{
			AvatarCode code = UIToggle.current.GetComponent<AvatarCode> ();
			avatar.hair = code.code;

			adjustHeadAndHair ();
		}
	}
	
	private void onSkinColorChange ()
	{
		if (UIToggle.current.value)
		{
			AvatarCode code = UIToggle.current.GetComponent<AvatarCode> ();
			avatar.skincolor = code.code;
			
			adjustHeadAndHair ();
		}
	}
	
	private void onHairColorChange ()
	{
		if (UIToggle.current.value)
		{
			AvatarCode code = UIToggle.current.GetComponent<AvatarCode> ();
			avatar.haircolor = code.code;
			
			adjustHeadAndHair ();
		}
	}
	
	private void adjustHeadAndHair ()
	{
		charModel.changeAvatar (avatar);
	}
	
	private void onCamToggle ()
	{
		// Example: false becomes true, the zoom_02 sprite shows and the head zoom clip plays
		// forward; true becomes false and the clip plays backward.
		camToggleValue = !camToggleValue;
		
		if (camToggleValue)
		{
			string spriteName = "general_btn_zoom_02";
			camToggleSprite.spriteName = spriteName;
			camToggleButton.normalSprite = spriteName;
		}
		else
		{
			string spriteName = "general_btn_zoom_01";
			camToggleSprite.spriteName = spriteName;
			camToggleButton.normalSprite = spriteName;
		}
		
		camAnim.clipName = "camera_manequin_zoomin_head_01";
		camAnim.Play (camToggleValue);
	}
	
	private void onCamSummary (bool forward)
	{
		// Going forward always plays the summary zoom; going back reverses it only if it was
		// played forward, so moving from the position step to the name step does nothing here.
		if (forward || camSummary)
		{
			camSummary = forward;

			camAnim.clipName = "camera_manequin_zoomin_head_summary";
			camAnim.Play (forward);

			if (forward)
			{
				TweenRotation rotation = charTween.GetComponent<TweenRotation> ();
		
				Vector3 fromRot = charTween.transform.localEulerAngles;
				Vector3 toRot = rotation.to;
				
				// localEulerAngles gives 0 to 360; values above 180 are shifted into the range
				// -180 to 180.
				if (fromRot.y > 180f)
					fromRot.y -= 360f;
				
				// 36 and -324 are the same facing, and -144 lies 180 degrees from 36, so the tween
				// takes the shorter turn. Example: 300 becomes -60 and turns 96 degrees to 36; 200
				// becomes -160 and turns 164 degrees to -324.
				if (fromRot.y > -144f)
					toRot.y = 36f;
				else
					toRot.y = -324f;
				
				rotation.from = fromRot;
				rotation.to = toRot;
				
				charTween.Play (true);
			}
		}
	}

	private void playTweenGroup (int group, bool forward)
	{
		// Forward hides the step before group and backward hides the step after it, so forward
		// needs group of at least 1 and backward needs group + 1 inside screenList.
		if (forward)
			UtilTween.DeactivateObject (screenList[group - 1], false);
		else
			UtilTween.DeactivateObject (screenList[group + 1], false);
		
		UtilTween.ActivateObject (screenList[group], true);
	}
	
	private void updateProgress ()
	{
		// Starts at 1, leaving the first entry untouched. Example: on step 2, entries 1 and 2 take
		// the active color and entry 3 the inactive one. Each entry needs a child named Block
		// Progress.
		for (int i = 1; i < progressList.Count; i++)
		{
			UISprite block = progressList[i].GetComponent<UISprite> ();
			
			UISprite bar = progressList[i].transform.FindChild ("Block Progress").GetComponent<UISprite> ();
			
			if (i <= currentScreen)
			{
				block.color = color.colorRegistrationActive;
				bar.color = color.colorRegistrationActive;
			}
			else
			{
				block.color = color.colorRegistrationInactive;
				bar.color = color.colorRegistrationInactive;
			}
		}
	}
	
	private void registerName ()
	{
		// Without two valid names no request is sent and the step does not change.
		if (isNameFirstValid && isNameLastValid)
		{
			ProfileRequestHandler.RegisterName (nameFirst, nameLast, onRegisterNameComplete);
		}
		else
			Debug.LogWarning ("#1002");
	}
	
	private void onRegisterNameComplete (string type, JObject retData)
	{
		// Error #6001 shows the localized name-registered error and leaves the user on the name
		// step.
		if ((retData["error"] != null && (string)retData["error"] == "#6001"))
		{
			GeneralPopup.ShowErrorLocalize("0000 Error - Title", "0104 Error - Name Registered", "0000 Confirmation - OK");
			return;
		}
		
		// Moves to the summary step and fills its review labels.
		currentScreen++;
		playTweenGroup (currentScreen, true);
		adjustScreen ();
		
		string szPos = string.Empty;
		switch (idxStartPos)
		{
			case IDXPOS_GKP: szPos = Localization.Get("0104 Position - Label Goalkeeper"); break;
			case IDXPOS_DEF: szPos = Localization.Get("0104 Position - Label Defender"); break;
			case IDXPOS_MID: szPos = Localization.Get("0104 Position - Label Midfielder"); break;
			case IDXPOS_FWD: szPos = Localization.Get("0104 Position - Label Striker"); break;
		}
		
		reviewNameLabel.text = string.Format (Localization.Get("0000 General - Full Name"), nameFirst, nameLast);
		reviewPosition.text = szPos;
		
		// Every stat label is cleared first, then filled up to the shorter of focusStats and the
		// labels, so labels past the list stay empty.
		UILabel[] children = reviewPosStatsParent.GetComponentsInChildren<UILabel> ();
		for (int i = 0; i < children.Length; i++)
		{
			children[i].text = string.Empty;
		}
		
		for (int i = 0; i < focusStats.Count && i < children.Length; i++)
		{
			children[i].text = focusStats[i].ToUpper ();
		}
	}
	
	/// <summary>
	/// Maps a position index to the code used as the equipment config key and sent to the server;
	/// any other index gives null.
	/// </summary>
	private string getPosCode (int idxPos)
	{
		switch (idxPos)
		{
			case IDXPOS_GKP: return "gkp";
			case IDXPOS_DEF: return "def";
			case IDXPOS_MID: return "mid";
			case IDXPOS_FWD: return "fwd";
		}
		
		return null;
	}
	
	private void registerAvatarAndPos ()
	{
		string posCode = getPosCode (idxStartPos);
		// Completion chains through onCreateInitialAvatarAndPosComplete, which reloads the user's
		// data, and then onLoadUserSelfDataComplete, which records the registration phase and
		// loads the next intro scene.
		ProfileRequestHandler.CreateInitialAvatarAndPos (avatar.head, avatar.skincolor, avatar.hair, avatar.haircolor, posCode, onCreateInitialAvatarAndPosComplete);
	}
	
	private void onCreateInitialAvatarAndPosComplete (string type, JObject retData)
	{
		Debug.Log ("onRegisterAvatarAndPosComplete");
		ProfileRequestHandler.GetUserSelfAllData (false, onLoadUserSelfDataComplete);
	}
	
	private void onLoadUserSelfDataComplete (string type, JObject retData)
	{
		Debug.Log ("onLoadUserDataComplete");
		UserAccount.GetInstance ().updateIntroPhase (UtilTutorial.PHASE_REGISTRATION);
		
		string nextScene = UtilTutorial.GetNextIntroScene ();
		SceneManager.GetInstance ().gotoScene (nextScene, false);
	}
	
	private void validateNameFirst ()
	{
		nameFirst = nameFirstInput.value;
		// Two to ten ASCII letters and nothing else; an empty string fails, so nameFirst[0] below
		// exists whenever the match passes.
		string pattern = "^[a-zA-Z]{2,10}$";
		isNameFirstValid = Regex.IsMatch (nameFirst, pattern);
		
		nameFirstChecklist.gameObject.SetActive (true);
		if (isNameFirstValid)
		{
			// Only the stored copy is capitalized; Update writes it back into the input when focus
			// leaves. Example: jOHN becomes John.
			nameFirst = nameFirst[0].ToString().ToUpper() + nameFirst.Substring (1).ToLower();
			
			nameFirstChecklist.spriteName = "general_icon_checklist_true_01";
			nameFirstError.SetActive (false);
		}
		else
		{
			nameFirstChecklist.spriteName = "general_icon_checklist_false_01";
			nameFirstError.SetActive (true);
		}

		validateName ();
	}
	
	private void validateNameLast ()
	{
		nameLast = nameLastInput.value;
		// Same rule and capitalization as validateNameFirst.
		string pattern = "^[a-zA-Z]{2,10}$";
		isNameLastValid = Regex.IsMatch (nameLast, pattern);
		
		nameLastChecklist.gameObject.SetActive (true);
		
		if (isNameLastValid)
		{
			nameLast = nameLast[0].ToString().ToUpper() + nameLast.Substring (1).ToLower();
			
			nameLastChecklist.spriteName = "general_icon_checklist_true_01";
			nameLastError.SetActive (false);
		}
		else
		{
			nameLastChecklist.spriteName = "general_icon_checklist_false_01";
			nameLastError.SetActive (true);
		}

		validateName ();
	}
	
	private void formatNameFirst ()
	{
		nameFirstInput.value = nameFirst;
	}
	
	private void formatNameLast ()
	{
		nameLastInput.value = nameLast;
	}
	
	private void validateName ()
	{
		// The footer action stays disabled until both names pass.
		if (isNameFirstValid && isNameLastValid)
		{
			footer.enableAction ();
		}
		else
		{
			footer.disableAction ();
		}
	}
	
	private void onStartPosChange ()
	{
		// Toggle-off events are ignored; only the toggle that turns on sets the position.
		if (!UIToggle.current.value)
			return;
		
		// The index is stored even while the model is hidden, and adjustScreen applies it on
		// entering the position step.
		idxStartPos = startPosToggleList.IndexOf (UIToggle.current);
		if (charModel.gameObject.activeSelf)
		{
			doStartPosChange ();
		}
	}
	
	private void doStartPosChange ()
	{
		UILabel[] statLabels = startPosStatsParent.GetComponentsInChildren<UILabel> ();
		// A new list on each call, with four stat codes per position.
		focusStats = new List<string> ();
		
		switch (idxStartPos)
		{
			case IDXPOS_GKP:
				focusStats.Add ("han");
				focusStats.Add ("rfx");
				focusStats.Add ("aer");
				focusStats.Add ("con");
				
				startPosTitleLabel.text = Localization.Get("0104 Position - Label Goalkeeper");
				startPosDescLabel.text = Localization.Get("0104 Position - Desc Goalkeeper");
				startPosSprite.spriteName = "position_silhouette_gk";
				break;
			
			case IDXPOS_DEF:
				focusStats.Add ("tac");
				focusStats.Add ("mar");
				focusStats.Add ("phy");
				focusStats.Add ("con");
				
				startPosTitleLabel.text = Localization.Get("0104 Position - Label Defender");
				startPosDescLabel.text = Localization.Get("0104 Position - Desc Defender");
				startPosSprite.spriteName = "position_silhouette_df";
				break;
				
			case IDXPOS_MID:
				focusStats.Add ("pas");
				focusStats.Add ("drb");
				focusStats.Add ("spc");
				focusStats.Add ("spd");
				
				startPosTitleLabel.text = Localization.Get("0104 Position - Label Midfielder");
				startPosDescLabel.text = Localization.Get("0104 Position - Desc Midfielder");
				startPosSprite.spriteName = "position_silhouette_mf";
				break;
				
			case IDXPOS_FWD:
				focusStats.Add ("sho");
				focusStats.Add ("aer");
				focusStats.Add ("rfx");
				focusStats.Add ("phy");
				
				startPosTitleLabel.text = Localization.Get("0104 Position - Label Striker");
				startPosDescLabel.text = Localization.Get("0104 Position - Desc Striker");
				startPosSprite.spriteName = "position_silhouette_st";
				break;
		}

		for (int i = 0; i < focusStats.Count && i < statLabels.Length; i++)
		{
			statLabels[i].text = focusStats[i].ToUpper ();
		}
		
		string posCode = getPosCode (idxStartPos);
		// The starting equipment comes from the intro tutorial config, keyed by the position code.
		BaseReward.EquipmentReward equip = (confIntroTutorial.reqistrationEquipments.ContainsKey (posCode)) ? confIntroTutorial.reqistrationEquipments [posCode] : null;
		BaseSystemEquipment startEquipment = equip != null ? SystemEquipment.GetInstance ().getEquipmentById (equip.itemId) : null;
				
		startEquip.setEquipment (startEquipment, equip.grade);
		
		startEquip.refresh ();
		// The previous bonus category is removed before the new equipment goes on, and the new
		// category is then recorded for the next removal.
		removeBonusEquip ();
		charModel.changeEquip (equip.itemId);
		
		lastEquipCategory = startEquipment.category;
		
		// The parameterless overload poses by idxStartPos.
		adjustCharacterPose ();
	}
	
	private void removeBonusEquip ()
	{
		if (!string.IsNullOrEmpty (lastEquipCategory))
			charModel.removeEquip (lastEquipCategory);
	}
	
	private void adjustCharacterPose ()
	{
		adjustCharacterPose (idxStartPos);
	}
	
	private void adjustCharacterPose (int poseIndex)
	{
		// Does nothing while the model is inactive or for an index outside the four positions.
		if (charModel.gameObject.activeSelf)
		{
			switch (poseIndex)
			{
				case IDXPOS_GKP:
					charModel.cycleAnimationCustom (MannequinModel.CUSTOM_GOALKEEPER);
					break;
					
				case IDXPOS_DEF:
					charModel.cycleAnimationCustom (MannequinModel.CUSTOM_DEFENDER);
					break;
					
				case IDXPOS_MID:
					charModel.cycleAnimationCustom (MannequinModel.CUSTOM_MIDFIELDER);
					break;
					
				case IDXPOS_FWD:
					charModel.cycleAnimationCustom (MannequinModel.CUSTOM_FORWARD);
					break;
			}
		}
	}
	
	private void adjustScreen ()
	{
		// Back is offered on every step except the first.
		if (currentScreen > 0)
			footer.enableBack ();
		else
			footer.disableBack ();
		
		if (currentScreen < SCREEN_SUMMARY)
		{
			footer.showActionLocalize ("0104 Footer - Next");
			finishLabel.color = color.colorRegistrationProgress;
		}
		else
		{
			footer.showActionLocalize ("0104 Footer - Complete");
			finishLabel.color = color.colorRegistrationFinish;
		}
		
		// Enabled on every step; on the name step validateName below may disable it again, so it
		// must run after this line.
		footer.enableAction ();
		
		switch (currentScreen)
		{
			case SCREEN_HAIRSKIN:
				// Set to false so that onCamToggle flips it to true and zooms on the head.
				camToggleValue = false;
				onCamToggle ();
				
				adjustCharacterPose (IDXPOS_DEF);
				removeBonusEquip ();
				break;
				
			case SCREEN_STARTPOS:
				// Set to true so that onCamToggle flips it to false and zooms back out.
				camToggleValue = true;
				onCamToggle ();
				
				doStartPosChange ();
				break;
				
			case SCREEN_INPUTNAME:
				onCamSummary (false);
				
				validateName ();
				adjustCharacterPose ();
				break;
				
			case SCREEN_SUMMARY:
				onCamSummary (true);
				adjustCharacterPose (IDXPOS_MID);
				break;
		}
		
		updateProgress ();
	}
}
