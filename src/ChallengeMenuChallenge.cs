/*
 * Drives the pre-challenge comparison screen between the user and one opponent. setData stores
 * both players, the energy cost and the random source. It also finds the configured category whose
 * code matches the given type and builds each side's VS data from that category's actions. On
 * enable, the screen swaps the two object groups, replays the camera reset animation and fills the
 * labels, avatar models, stamina, actions and skills from that data. doChallenge checks energy and
 * hands the same VS data and randomizer to the match menu, so setData and a refresh must come
 * before it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMenuChallenge : MonoBehaviour {
	public GameObject[] disableObject;
	public GameObject[] enableObject;

	public UIPlayAnimation resetCameraAnim;

	public ChallengeMenuMatch menuMatch;
	public GeneralFooter footer;
	
	public UITextureSwitcher challengeTypeTexture;
	public UILabel challengeTypeLabel;
	
	public UILabel myNameLabel;
	public UILabel oppNamelabel;
	
	public UILabel myLvlGenLabel;
	public UILabel oppLvlGenLabel;
	public UILabel myInjuryLabel;
	public UILabel oppInjuryLabel;
	
	public MannequinModel myModel;
	public MannequinModel oppModel;
	
	public Camera anchorCamera;
	public Transform myAnchor;
	public Transform oppAnchor;

	public UILabel myStaminaLabel;
	public UILabel oppStaminaLabel;
	
	public List<ChallengeItemAction> myActionList;
	public List<ChallengeItemAction> oppActionList;

	public List<ChallengeItemSkill> mySkillList;
	public List<ChallengeItemSkill> oppSkillList;
	
	public GuidingArrow guidePreview;
	
	private BaseUserStats myUserData;
	private BaseUserStats oppUserData;
	private BaseChallengeSimulator.VSData myChallengeData;
	private BaseChallengeSimulator.VSData oppChallengeData;
	
	private BaseSystemConfig.ChallengeCategories confCategory;
	private bool isNPCChallenge;

	private FSRandom randomizer;
	private string challengeType;
	private int costEnergy;
	
	/// <summary>
	/// Each activation toggles the two object groups the opposite way to OnDisable and redraws from
	/// the data last given to setData.
	/// </summary>
	private void OnEnable() {
		foreach(GameObject obj in enableObject) {
			obj.SetActive(true);
		}
		foreach(GameObject obj in disableObject) {
			obj.SetActive(false);
		}

		resetCameraAnim.Play(true, false);
		
		refresh();
	}
	
	/// <summary>
	/// The null checks skip objects that were already destroyed, since Unity's null comparison is
	/// true for them. The two models' animation cycles are also stopped here.
	/// </summary>
	private void OnDisable() {
		foreach(GameObject obj in enableObject) {
			if(obj != null)
				obj.SetActive(false);
		}
		foreach(GameObject obj in disableObject) {
			if(obj != null)
				obj.SetActive(true);
		}
		
		myModel.stopCycle();
		oppModel.stopCycle();
	}

	public void resetModelAnchor() {
		myModel.resetPosition(anchorCamera, myAnchor);
		oppModel.resetPosition(anchorCamera, oppAnchor);
	}
	
	/// <summary>
	/// Only stores data and computes VS stats; nothing is drawn until refresh or OnEnable runs.
	/// </summary>
	public void setData(int cost, BaseUserStats user, BaseUserStats opponent, string setType, FSRandom rand, 
		bool npcChallenge) {
		costEnergy = cost;
		myUserData = user;
		oppUserData = opponent;
		randomizer = rand;
		isNPCChallenge = npcChallenge;

		BaseSystemConfig.ActivityChallenge conf = SystemConfig.GetInstance().config.confActivity.challenge;

		Dictionary<string, BaseSystemConfig.ChallengeActionData> actions = null;
		// Takes the first category whose code equals setType. If none matches, actions stays null
		// and confCategory keeps its earlier value.
		foreach(BaseSystemConfig.ChallengeCategories category in conf.categories) {
			if(category.code.Equals(setType)) {
				confCategory = category;
				actions = category.actions;
				break;
			}
		}
		
		myChallengeData = BaseChallengeSimulator.Helper_GetVSData(myUserData, conf, actions, false);
		// Only the opponent's VS data can be built as an NPC; the user's side always passes false.
		oppChallengeData = BaseChallengeSimulator.Helper_GetVSData(oppUserData, conf, actions, isNPCChallenge);
	}
	
	public void refresh() {
		adjustChallenge();
	}
	
	private void adjustChallenge() {
		// Returns until setData has supplied both players. challengeType, which doChallenge
		// forwards to the match menu, is only assigned past this point.
		if(myUserData == null || 
		   oppUserData == null)
			return;

		challengeType = confCategory.code;
		
		challengeTypeTexture.loadTexture(string.Format("challenge_image_{0}", challengeType));
		challengeTypeLabel.text = Localization.Get(string.Format("0401 Type - Name {0}", challengeType));
		
		myNameLabel.text = myUserData.getShortName();
		// NPC opponents show only their first name; player opponents use the short name.
		if(isNPCChallenge) {
			oppNamelabel.text = oppUserData.nameFirst;
		}
		else {
			oppNamelabel.text = oppUserData.getShortName();
		}
		
		myLvlGenLabel.text = string.Format(Localization.Get("0000 General - Level Gen"),
			UtilTextFormat.FormatNumber(myUserData.level),
			UtilTextFormat.FormatNumber(myUserData.generation)
		);
		oppLvlGenLabel.text = string.Format(Localization.Get("0000 General - Level Gen"),
			UtilTextFormat.FormatNumber(oppUserData.level),
			UtilTextFormat.FormatNumber(oppUserData.generation)
		);
		
		myInjuryLabel.text = Localization.Get(string.Format("0000 Injury Type {0}", myUserData.injury.type));
		oppInjuryLabel.text = Localization.Get(string.Format("0000 Injury Type {0}", oppUserData.injury.type));
		
		myModel.changeAvatar(myUserData.avatar);
		myModel.changeEquip(myUserData.equipments);
		myModel.cycleSetSpecial("animation_juggling");
		
		oppModel.changeAvatar(oppUserData.avatar);
		oppModel.changeEquip(oppUserData.equipments);
		oppModel.cycleSetSpecial("animation_juggling");
		
		myStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"),
			UtilTextFormat.FormatNumber(myChallengeData.initialStamina));
		oppStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"),
			UtilTextFormat.FormatNumber(oppChallengeData.initialStamina));
		
		// Builds exactly three action rows per side, one per entry of ATYPE_CODE. Both action
		// lists and ATYPE_CODE must therefore hold at least three items.
		for(int i=0; i<3; i++) {
			myActionList[i].gameObject.SetActive(true);
			myActionList[i].setAction(BaseChallengeSimulator.ATYPE_CODE[i], myChallengeData, confCategory);
			myActionList[i].refresh();
			
			oppActionList[i].gameObject.SetActive(true);
			oppActionList[i].setAction(BaseChallengeSimulator.ATYPE_CODE[i], oppChallengeData, confCategory);
			oppActionList[i].refresh();
		}

		// Skill slots are filled up to the number of skills and the rest are hidden. With five
		// slots and two skills, slots 0 and 1 show and slots 2 to 4 are hidden.
		for(int i=0; i<mySkillList.Count; i++) {
			if(i < myChallengeData.skills.Count) {
				mySkillList[i].gameObject.SetActive(true);
				mySkillList[i].setSkill(myChallengeData, i);
				mySkillList[i].refresh();
			}
			else {
				mySkillList[i].gameObject.SetActive(false);
			}
		}
		
		for(int i=0; i<oppSkillList.Count; i++) {
			if(i < oppChallengeData.skills.Count) {
				oppSkillList[i].gameObject.SetActive(true);
				oppSkillList[i].setSkill(oppChallengeData, i);
				oppSkillList[i].refresh();
			}
			else {
				oppSkillList[i].gameObject.SetActive(false);
			}
		}

		// The preview guide arrow appears only while the tutorial reports the complete-quest intro
		// goal.
		UserPersistence.UserTutorial tut = UserPersistence.GetInstance().tutorial;
		if(tut.isIntroGoals(UtilTutorial.INTRO_GOALS_COMPLETE_QUEST)) {
			guidePreview.gameObject.SetActive(true);
			guidePreview.label.text = Localization.Get("0000 Guiding - Challenge Preview");
		}
		else {
			guidePreview.gameObject.SetActive(false);
		}
	}
	
	public void doChallenge() {
		// With too little energy, a cost popup shows the required and current amounts and the
		// match is not started. The guide arrow stays as it was.
		if(UserSelf.GetInstance().energy < costEnergy) {
			GameObject box = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough");
			GeneralPopupCostNotEnough popup = box.GetComponent<GeneralPopupCostNotEnough>();
			popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Energy, this.costEnergy, UserSelf.GetInstance().energy);
			return;
		}
		
		if(guidePreview.gameObject.activeSelf) {
			guidePreview.gameObject.SetActive(false);
		}

		// The match receives the same randomizer and VS data shown on this screen, and then its
		// submenu is activated.
		menuMatch.setData(challengeType, randomizer, myChallengeData, oppChallengeData);
		
		SubMenuItem subMenu = menuMatch.GetComponent<SubMenuItem>();
		SubMenuManager.GetInstance().activeSubMenu(subMenu);
	}
	
	public int getCostEnergy() {
		return costEnergy;
	}
}
