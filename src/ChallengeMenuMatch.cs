/*
 * Runs the turn-by-turn challenge screen between the player's character and an opponent. Game
 * rules come from BaseChallengeSimulator, and each result is played back through numbered
 * animation sequences held by dataHolder. The field lastSequenceIndex records which numbered
 * sequence is playing, and onAnimationFinished uses it to pick the next step: the intro (0) or
 * between-turn sequence (6) prepares a new turn, opponent skills play after 1, input opens at 2,
 * and the action plays through 3, 4 and 5, which end the turn and lead to either 6 or the ending
 * 7. Player input arrives through playerSkill, prepareAction and skipAuto, and all of them change
 * chVsData, opVsData and actionData in place. setData must run before the object is enabled, and
 * setOnChallengeEnd must run before the challenge ends, because OnEnable starts the challenge at
 * once and the end steps invoke the stored callbacks directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WellFired;

public class ChallengeMenuMatch : MonoBehaviour {
  #region constants
  /// <summary>
  /// Played on both mannequins by setIdleAnimation once a skill sequence has ended.
  /// </summary>
  private const string IDLE_ANIM = "Player_Idle_3";
  #endregion

  public GameObject[] disableObject;
  public GameObject[] enableObject;
  public UIPlayAnimation hideActionAnim;
  /// <summary>
  /// Holds the animation sequences, the clip lists and the stamina bar controls, and calls back
  /// into onAnimationFinished and onSkillFinished.
  /// </summary>
  public ChallengeMenuMatchData dataHolder;

  public Transform playerActionAnchor;
  public Transform opponentActionAnchor;
  public Transform playerHitAnchor;
  public Transform opponentHitAnchor;
  
  public List<UIButton> otherButtonList;
  public List<ChallengeItemAction> actionButtonList;
  public List<ChallengeItemSkill> skillButtonList;
  public List<ChallengeItemAction> oppActionList;
  public List<ChallengeItemSkill> oppSkillList;
  public ChallengeItemClash selfActionClash;
  public ChallengeItemClash oppActionClash;
  public UtilUseqAnimSelector playerSelector;
  public UtilUseqAnimSelector playerBallSelector;
  public UtilUseqAnimSelector opponentSelector;
  public UtilUseqAnimSelector opponentBallSelector;
  public UtilUseqAnimSelector actionBattleSelector;
  public UILabel playerNameLabel;
  public UILabel playerLvlGenLabel;
  public UILabel playerStaminaLabel;
  public UILabel opponentNameLabel;
  public UILabel opponentLvlGenLabel;
  public UILabel opponentStaminaLabel;
  public UILabel challengeTypeLabel;
  public GameObject turnLeftBlock;
  public UILabel turnLeftLabel;
  public UILabel playerCostLabel;
  public UILabel opponentCostLabel;
  /// <summary>
  /// One label per WEAKNESS_CODE entry; prepareAction shows only the label at the index matching
  /// the opponent's action strength.
  /// </summary>
  public UILabel[] playerDamageLabel;
  public UILabel[] opponentDamageLabel;
  public UISprite[] playerSkillSprites;
  public UILabel playerSkillLabel;
  public UISprite[] opponentSkillSprites;
  public UILabel opponentSkillLabel;

  public GameObject popupContainer;
  public GeneralPopupSideProgress popupSkipAuto;
  public UIPlayTween popupChallengeInfo;

  public MannequinModel playerModel;
  public MannequinModel opponentModel;

  public UILabel turnNumberLabel;
  public UILabel oppProfileNameLabel;

  public GameObject endNoTurnBlock;

  public GuidingArrow guideAction;
  public GuidingArrow guideDamaged;

  private EventDelegate.Callback onChallengeEndStart;
  private EventDelegate.Callback onChallengeEndComplete;
  private EventDelegate.Callback onChallengeSkipAuto;
  private string challengeType;
  /// <summary>
  /// Passed to every simulator call that rolls dice, so replaying the same calls with the same
  /// instance repeats the outcome.
  /// </summary>
  private FSRandom randomizer;
  private BaseChallengeSimulator.VSData chVsData;
  private BaseChallengeSimulator.VSData opVsData;
  private BaseSystemConfig.ActivityChallenge confChallenge;
  private BaseSystemConfig.ChallengeCategories confCategory;
  private UtilColor color;
  /// <summary>
  /// The current turn's record, also appended to turnActions; null until the first turn is
  /// prepared.
  /// </summary>
  private BaseChallengeSimulator.ActionData actionData;
  private List<BaseChallengeSimulator.ActionData> turnActions;
  /// <summary>
  /// Counts finished turns; isEnd increments it each time it is called.
  /// </summary>
  private int elapsedTurns;
  /// <summary>
  /// Position of the next opponent skill to play from opVsData.turnUsedSkills; reset to 0 each
  /// turn.
  /// </summary>
  private int skillOpponentIndex;
  /// <summary>
  /// True when the skill sequence now playing belongs to the player. prepareSkillAnimation,
  /// showRecoverAnimation and onSkillFinished read it.
  /// </summary>
  private bool skillSelf;
  /// <summary>
  /// Output of Helper_ApplySkill through ref: the action type index affected by the last skill, and
  /// its amount. Read when labelling the skill animation.
  /// </summary>
  private string extraSkillType;
  private int extraSkillValue;
  /// <summary>
  /// Index of the last sequence started through playSequence; skill sequences do not change it.
  /// </summary>
  private int lastSequenceIndex;
  /// <summary>
  /// Set from outside through setLoadComplete; endChallengeComplete does nothing until it is true.
  /// </summary>
  private bool loadComplete;
  /// <summary>
  /// Ensures the end-complete callback fires at most once.
  /// </summary>
  private bool allComplete;

  private BackSubMenu backSubmenu;

  /// <summary>
  /// Toggles the configured objects, resets the action-hide tween, hooks the data holder callbacks,
  /// then starts a new challenge with whatever setData last stored.
  /// </summary>
  private void OnEnable() {
    foreach (GameObject go in enableObject) {
      go.SetActive(true);
    }
    foreach (GameObject go in disableObject) {
      go.SetActive(false);
    }

    //animation clear init
    hideActionAnim.Play(true, false);
    dataHolder.setOnFinished(onAnimationFinished);
    dataHolder.setOnSkillFinished(onSkillFinished);

    backSubmenu = BackSubMenu.GetInstance();

    startChallenge();
  }

  /// <summary>
  /// Reverses the toggles made in OnEnable. Entries that are null are skipped, and under Unity's
  /// overloaded equality this includes objects that were destroyed.
  /// </summary>
  private void OnDisable() {
    foreach (GameObject go in enableObject) {
			if(go != null) {
				go.SetActive(false);
			}
    }
    foreach (GameObject go in disableObject) {
			if(go != null) {
				go.SetActive(true);
			}
    }
  }

  /// <summary>
  /// Unity does not run Update on inactive objects, so the back submenu is updated by hand while
  /// its GameObject is inactive.
  /// </summary>
  private void Update() {
    if (!backSubmenu.gameObject.activeSelf) {
      backSubmenu.Update();
    }
  }

  #region methods getter
  public List<BaseChallengeSimulator.ActionData> getTurnActions() { return turnActions; }
  public BaseChallengeSimulator.VSData getOppVSData() { return opVsData; }
  public string getChallengeType() { return challengeType; }
  #endregion

  #region methods setter
  public void setOnChallengeEnd(EventDelegate.Callback callbackStart, EventDelegate.Callback callbackComplete, EventDelegate.Callback callbackSkip) {
    onChallengeEndStart = callbackStart;
    onChallengeEndComplete = callbackComplete;
    onChallengeSkipAuto = callbackSkip;
  }

  /// <summary>
  /// Sets the data used for this challenge.
  /// </summary>
  /// <param name="type">Type.</param>
  /// <param name="rand">Randomizer. Same sequence using this instance will produce same results</param>
  /// <param name="self">Player's NPC data / status</param>
  /// <param name="opponent">Opponent's NPC data / status</param>
  public void setData(string type, FSRandom rand, BaseChallengeSimulator.VSData self, BaseChallengeSimulator.VSData opponent) {
    challengeType = type;
    randomizer = rand;
    chVsData = self;
    opVsData = opponent;
  }
  #endregion
  
  /// <summary>
  /// Called if the skip button is pressed. Utilized to calculate the challenge simulation
  /// </summary>
  public void skipAuto() {
    UserPersistence.UserTutorial tutorial = UserPersistence.GetInstance().tutorial;
    if (tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_COMPLETE_QUEST)) {
      guideAction.gameObject.SetActive(false);
      guideDamaged.gameObject.SetActive(false);
    }
    
    bool first = true;
    // Because of short-circuit evaluation, isEnd, which increments elapsedTurns, runs only from
    // the second check onward. With limitTurns 3 and elapsedTurns 0, passes resolve turns 1, 2 and
    // 3, and the count reaches 3 and stops.
    while (first || !isEnd()) {
      if (!first) {
        BaseChallengeSimulator.Helper_ResetTurnBeginningData(opVsData, confChallenge);
        BaseChallengeSimulator.Helper_ResetTurnBeginningData(chVsData, confChallenge);
        actionData = new BaseChallengeSimulator.ActionData();
        turnActions.Add(actionData);
        BaseChallengeSimulator.Helper_ChooseOpponentUsedSkills(opVsData, chVsData, randomizer, actionData, confChallenge);
        foreach (BaseSystemEquipment.SkillData opSkillData in opVsData.turnUsedSkills) {
          BaseChallengeSimulator.Helper_ApplySkill(opVsData, chVsData, randomizer, actionData, confChallenge, opSkillData, ref extraSkillType, ref extraSkillValue);
        }
      }

      // The opponent's skills for this turn are already applied by now, either in the earlier
      // block or before input opened. The challenger's skills and both actions are chosen next.
      BaseChallengeSimulator.HelperClient_ChooseApplyChallengerUsedSkills(chVsData, opVsData, randomizer, actionData, confChallenge);
      BaseChallengeSimulator.HelperClient_ChooseChallengerAction(chVsData, actionData, confChallenge);
      BaseChallengeSimulator.Helper_ChooseOpponentAction(opVsData, randomizer, actionData, confChallenge);
      // Weakness is applied in both directions before costs, so that stamina and damage costs see
      // the modified strengths.
      BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(opVsData, chVsData, confChallenge);
      BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(chVsData, opVsData, confChallenge);
      BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(opVsData, chVsData);
      BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(chVsData, opVsData);
      first = false;
    }

    // Calls onChallengeSkipAuto directly; it throws if setOnChallengeEnd was never called.
    endChallengeSkip();
  }

  /// <summary>
  /// Called if a skill button is pressed. Utilized to process the skill selected by the player. It will also trigger the challenge animations
  /// </summary>
  public void playerSkill() {
    UIButton.current.GetComponent<UIPlaySound>().Play();
    disableInterface();

    ChallengeItemSkill skillButton = UIButton.current.GetComponent<ChallengeItemSkill>();
    BaseSystemEquipment.SkillData skData = skillButton.getSkill();
    
    BaseChallengeSimulator.Helper_ChooseChallengerSkill(chVsData, actionData, skData);
    skillButton.refresh();
    BaseChallengeSimulator.Helper_ApplySkill(chVsData, opVsData, randomizer, actionData, confChallenge, skData, ref extraSkillType, ref extraSkillValue);

    // The skill's position in SKILL_CODE picks both the sequence and the icon and label layout in
    // prepareSkillAnimation.
    int skIndex = UtilGeneral.GetArrayIndex<string>(BaseChallengeSimulator.SKILL_CODE, skData.code);
    playSkillSequence(true, skIndex);
  }

  /// <summary>
  /// Called if an action button is pressed. Utilized to process the action selected by the player. It will also trigger the challenge animations
  /// </summary>
  public void prepareAction() {
    UIButton.current.GetComponent<UIPlaySound>().Play();
    disableInterface();
    ChallengeItemAction actionButton = UIButton.current.GetComponent<ChallengeItemAction>();
    string actCode = actionButton.getAction();

    BaseChallengeSimulator.Helper_ChooseChallengerAction(chVsData, actionData, actCode);
    BaseChallengeSimulator.Helper_ChooseOpponentAction(opVsData, randomizer, actionData, confChallenge);
    BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(opVsData, chVsData, confChallenge);
    BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(chVsData, opVsData, confChallenge);
    BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(opVsData, chVsData);
    BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(chVsData, opVsData);

    // The clip lists are indexed by position in ACTION_CODE, so their order must follow
    // ACTION_CODE.
    string myAct = confCategory.actions[chVsData.turnActType].actCode;
    int myActIdx = UtilGeneral.GetArrayIndex<string>(BaseChallengeSimulator.ACTION_CODE, myAct);
    playerSelector.animationClip = dataHolder.playerAnimList[myActIdx];
    playerBallSelector.animationClip = dataHolder.playerBallAnimList[myActIdx];

    string oppAct = confCategory.actions[opVsData.turnActType].actCode;
    int oppActIdx = UtilGeneral.GetArrayIndex<string>(BaseChallengeSimulator.ACTION_CODE, oppAct);
    opponentSelector.animationClip = dataHolder.opponentAnimList[oppActIdx];
    opponentBallSelector.animationClip = dataHolder.opponentBallAnimList[oppActIdx];

    // Picks the clash animation from the player's resulting action strength.
    int weakIndex = UtilGeneral.GetArrayIndex<string>(BaseChallengeSimulator.WEAKNESS_CODE, chVsData.turnActStrength);
    // Action clash factor icon + animation assignment
    selfActionClash.setSkill(chVsData, confCategory);
    oppActionClash.setSkill(opVsData, confCategory);
    actionBattleSelector.animationClip = dataHolder.actionClashAnimList[weakIndex];
    
    playerCostLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Reduce"), UtilTextFormat.FormatNumber(chVsData.turnCostStamina[chVsData.turnActType]));
    playerCostLabel.color = color.colorSTDecrease;
    opponentCostLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Reduce"), UtilTextFormat.FormatNumber(opVsData.turnCostStamina[opVsData.turnActType]));
    opponentCostLabel.color = color.colorSTDecrease;

    // In playerDamageLabel only the label at the opponent's strength index is shown, filled with
    // opVsData.turnDamage. The other labels' great-grandparent objects are hidden.
    int damIndex = UtilGeneral.GetArrayIndex<string>(BaseChallengeSimulator.WEAKNESS_CODE, opVsData.turnActStrength);
    UILabel relevantDmgLabel = playerDamageLabel[damIndex];
    foreach (UILabel label in playerDamageLabel) {
      if (label == relevantDmgLabel) {
        label.text = UtilTextFormat.FormatNumber(opVsData.turnDamage);
        label.transform.parent.parent.parent.gameObject.SetActive(true);
      } else {
        label.transform.parent.parent.parent.gameObject.SetActive(false);
      }
    }
    
    // The same process, mirrored: opponentDamageLabel is keyed by the player's strength and shows
    // chVsData.turnDamage.
    damIndex = UtilGeneral.GetArrayIndex<string>(BaseChallengeSimulator.WEAKNESS_CODE, chVsData.turnActStrength);
    relevantDmgLabel = opponentDamageLabel[damIndex];
    foreach (UILabel label in opponentDamageLabel) {
      if (label == relevantDmgLabel) {
        label.text = UtilTextFormat.FormatNumber(chVsData.turnDamage);
        label.transform.parent.parent.parent.gameObject.SetActive(true);
      } else {
        label.transform.parent.parent.parent.gameObject.SetActive(false);
      }
    }
    
    // Sequence 3 starts the action playback; onAnimationFinished chains it through 4 and 5.
    playSequence(3);
    if (guideAction.gameObject.activeSelf) {
      guideAction.gameObject.SetActive(false);
    }
    if (guideDamaged.gameObject.activeSelf) {
      guideDamaged.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Allows endChallengeComplete to fire its callback and stops endChallengeLoop from replaying the
  /// end sequence.
  /// </summary>
  public void setLoadComplete() {
    loadComplete = true;
  }

  public void showPopupSkip(ActionRequest.RequestCallback onChallengeSkipComplete) {
    popupContainer.SetActive(true);
    popupSkipAuto.gameObject.SetActive(true);
    popupSkipAuto.showSidePopup(onChallengeSkipComplete);
  }

  public void showPopupInfo() {
    popupContainer.SetActive(true);
    popupChallengeInfo.Play(true);
  }

  public void hidePopup() {
    popupSkipAuto.gameObject.SetActive(false);
    popupChallengeInfo.gameObject.SetActive(false);
    popupContainer.SetActive(false);
  }

  public void endChallengeLoop() {
    // While loading is still pending, plays end sequence 7 again through the data holder.
    // lastSequenceIndex is left at 7, so the next finish still goes to endChallengeComplete.
    if (!loadComplete) {
      dataHolder.loopEndSequence();
      dataHolder.animationSequence[7].Play(); // Loop End Beginning
    }
  }

  /// <summary>
  /// Animates the stamina bar of the side that used the skill, from its value before the recovery
  /// to its current value. With currStamina 80, extraSkillValue 20 and initialStamina 100, the bar
  /// moves from 0.6 to 0.8.
  /// </summary>
  public void showRecoverAnimation() {
    int currStamina, maxStamina;
    if (skillSelf) {
      currStamina = chVsData.currStamina;
      maxStamina = chVsData.initialStamina;
    } else {
      currStamina = opVsData.currStamina;
      maxStamina = opVsData.initialStamina;
    }
    int prevStamina = currStamina - extraSkillValue;
    float prevST = (float)prevStamina / (float)maxStamina;
    float currST = (float)currStamina / (float)maxStamina;
    if (skillSelf) {
      dataHolder.modifyPlayerHP(prevST, currST);
      playerStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(chVsData.currStamina));
    } else {
      dataHolder.modifyOpponentHP(prevST, currST);
      opponentStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(opVsData.currStamina));
    }
  }

  /// <summary>
  /// First stamina step of a turn: the bar moves from the base rate to the rate after skills.
  /// </summary>
  public void showActionAnimation() {
    dataHolder.modifyPlayerHP(chVsData.turnSTRateBase, chVsData.turnSTRateSkill);
    dataHolder.modifyOpponentHP(opVsData.turnSTRateBase, opVsData.turnSTRateSkill);
    playerStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(chVsData.turnStaminaSkill));
    opponentStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(opVsData.turnStaminaSkill));
  }

  /// <summary>
  /// Second step: the bar moves from the rate after skills to the rate after damage, and the labels
  /// show the final stamina.
  /// </summary>
  public void showHitAnimation() {
    dataHolder.modifyPlayerHP(chVsData.turnSTRateSkill, chVsData.turnSTRateDamage);
    dataHolder.modifyOpponentHP(opVsData.turnSTRateSkill, opVsData.turnSTRateDamage);
    playerStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(chVsData.turnStaminaDamage));
    opponentStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(opVsData.turnStaminaDamage));
  }

  /// <summary>
  /// Drives the state machine. The next sequence is chosen from the one that just finished, and a
  /// playIndex of -1 means the code waits for input, a skill sequence or the end.
  /// </summary>
  private void onAnimationFinished(USSequencer sequence) {
    int playIndex = -1;
    switch (lastSequenceIndex) {
      case 0:
      case 6:
        prepareNewTurn();
        playIndex = 1;
        break;
      // Plays each opponent skill in turn; onSkillFinished chains the remaining ones and then
      // plays 2.
      case 1: // after initial fade in (or post-action fade out) (or opponent skill)
        if (opVsData.turnUsedSkills.Count > skillOpponentIndex) {
          prepareOppSkill();
        } else {
          playIndex = 2;
        }
        break;
      // Input opens. During the intro-goals tutorial, the action hint shows on the first turn and
      // the damage hint on the second.
      case 2:
        enableInterface();
        UserPersistence.UserTutorial tutorial = UserPersistence.GetInstance().tutorial;
        if (tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_COMPLETE_QUEST)) {
          switch (elapsedTurns) {
            case 0:
              guideAction.gameObject.SetActive(true);
              guideDamaged.gameObject.SetActive(false);
              guideAction.label.text = Localization.Get("0000 Guiding - Challenge Action");
              break;
            case 1:
              guideAction.gameObject.SetActive(false);
              guideDamaged.gameObject.SetActive(true);
              guideDamaged.label.text = Localization.Get("0000 Guiding - Challenge Damaged");
              break;
          }
        } else {
          guideAction.gameObject.SetActive(false);
          guideDamaged.gameObject.SetActive(false);
        }

        // The info popup opens once, the first time input is offered, and is then marked as
        // viewed.
        if (!tutorial.isChallengeHelpViewed()) {
          showPopupInfo();
          tutorial.setChallengeViewed(true);
        }
        break;
      case 3:
        hideStandaloneAcc();
        playIndex = 4;
        break;
      case 4:
        playIndex = 5;
        break;
      case 5:
        showStandaloneAcc();
        // isEnd is called once per animated turn here, which advances elapsedTurns.
        if (isEnd()) {
          endChallengeStart();
          // if ended: determine victor, trigger end sequences
          int plWinIndex = Random.Range(0, 5);
          int opWinIndex = Random.Range(0, 5);
          // The player wins only with stamina left and strictly more than the opponent. A tie,
          // such as 30 against 30, takes the player-loses branch.
          bool plWin = chVsData.currStamina > 0 && chVsData.currStamina > opVsData.currStamina;
          if (plWin) {
            playerSelector.animationClip = dataHolder.challengeWinAnim[plWinIndex];
            playerBallSelector.animationClip = dataHolder.challengeBallWinAnim[plWinIndex];
            opponentSelector.animationClip = dataHolder.challengeLoseAnim[opWinIndex];
            opponentBallSelector.animationClip = dataHolder.challengeBallLoseAnim[opWinIndex];
          } else {
            playerSelector.animationClip = dataHolder.challengeLoseAnim[plWinIndex];
            playerBallSelector.animationClip = dataHolder.challengeBallLoseAnim[plWinIndex];
            opponentSelector.animationClip = dataHolder.challengeWinAnim[opWinIndex];
            opponentBallSelector.animationClip = dataHolder.challengeBallWinAnim[opWinIndex];
          }
          // The no-turns notice shows only when the turn limit, rather than stamina, ended the
          // match.
          endNoTurnBlock.SetActive(elapsedTurns >= confChallenge.limitTurns);
          playIndex = 7;
        } else {
          playIndex = 6;
        }
        break;
      case 7:
        endChallengeComplete();
        break;
    }

    if (playIndex != -1) {
      playSequence(playIndex);
    }
  }

  /// <summary>
  /// After a player skill, input opens again because the player may still choose an action. After
  /// an opponent skill, the next one is queued, or sequence 2 plays when none remain.
  /// </summary>
  private void onSkillFinished(USSequencer sequence) {
    this.refreshActionSkill();
    if (skillSelf) {
      this.enableInterface();
      setIdleAnimation();
    } else {
      if (opVsData.turnUsedSkills.Count > skillOpponentIndex) {
        delayedPrepareOppSkill();
      } else {
        playSequence(2);
        setIdleAnimation();
      }
    }
  }

  private void setIdleAnimation() {
    this.playerModel.charAnim.Play(IDLE_ANIM);
    this.opponentModel.charAnim.Play(IDLE_ANIM);
  }

  /// <summary>
  /// Resolves the category config for challengeType, resets per-challenge state, fills the labels
  /// and the six skill and three action slots for both sides, and plays intro sequence 0.
  /// </summary>
  private void startChallenge() {
    color = UtilColor.GetInstance();
    confChallenge = SystemConfig.GetInstance().config.confActivity.challenge;
    // Stays null when no category code matches challengeType.
    confCategory = null;
    foreach (BaseSystemConfig.ChallengeCategories cat in confChallenge.categories) {
      if (cat.code.Equals(challengeType)) {
        confCategory = cat;
        break;
      }
    }

    actionData = null;
    turnActions = new List<BaseChallengeSimulator.ActionData>();

    loadComplete = false;
    allComplete = false;
    elapsedTurns = 0;

    playerNameLabel.text = chVsData.name;
    playerLvlGenLabel.text = chVsData.levelgen;
    opponentNameLabel.text = opVsData.name;
    opponentLvlGenLabel.text = opVsData.levelgen;
    challengeTypeLabel.text = Localization.Get(string.Format("0401 Type - Name {0}", challengeType));
    turnLeftBlock.SetActive(false);
    oppProfileNameLabel.text = opVsData.name;

    dataHolder.setSTFull();
    
    playerStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(chVsData.initialStamina));
    opponentStaminaLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Value"), UtilTextFormat.FormatNumber(opVsData.initialStamina));

    // There are six skill slots. Slots beyond a side's skill count are hidden.
    for (int i = 0; i < 6; i++) {
      if (i < chVsData.skills.Count) {
        skillButtonList[i].GetComponent<BoxCollider>().enabled = true;
        skillButtonList[i].GetComponent<UIButton>().enabled = true;
        skillButtonList[i].gameObject.SetActive(true);
        skillButtonList[i].setSkill(chVsData, i);
        skillButtonList[i].refresh();
      } else {
        skillButtonList[i].gameObject.SetActive(false);
      }

      if (i < opVsData.skills.Count) {
        oppSkillList[i].gameObject.SetActive(true);
        oppSkillList[i].setSkill(opVsData, i);
        oppSkillList[i].refresh();
      } else {
        oppSkillList[i].gameObject.SetActive(false);
      }
    }
    for (int i = 0; i < 3; i++) {
      string akey = BaseChallengeSimulator.ATYPE_CODE[i];
      actionButtonList[i].setAction(akey, chVsData, confCategory);
      actionButtonList[i].refresh();

      oppActionList[i].setAction(akey, opVsData, confCategory);
      oppActionList[i].refresh();
    }

    playSequence(0);
  }

  /// <summary>
  /// On the first turn actionData is still null from startChallenge, so the turn-beginning reset
  /// only runs from the second turn on.
  /// </summary>
  private void prepareNewTurn() {
    if (actionData != null) {
      BaseChallengeSimulator.Helper_ResetTurnBeginningData(opVsData, confChallenge);
      BaseChallengeSimulator.Helper_ResetTurnBeginningData(chVsData, confChallenge);
    }
    actionData = new BaseChallengeSimulator.ActionData();
    turnActions.Add(actionData);
    refreshActionSkill();

    // The opponent's skills for the turn are rolled now; they are applied one by one later in
    // prepareOppSkill.
    BaseChallengeSimulator.Helper_ChooseOpponentUsedSkills(opVsData, chVsData, randomizer, actionData, confChallenge);
    skillOpponentIndex = 0;

    turnNumberLabel.text = string.Format(Localization.Get("0401 Challenge - Turn Value"), UtilTextFormat.FormatNumber(elapsedTurns + 1));
    // With limitTurns 10 and elapsedTurns 0, the labels read turn 1 and 10 left.
    turnLeftLabel.text = string.Format(Localization.Get("0401 Challenge - Turn Left"), UtilTextFormat.FormatNumber(confChallenge.limitTurns - elapsedTurns));
  }

  private void refreshActionSkill() {
    foreach (ChallengeItemAction action in this.actionButtonList) {
      action.refresh();
    }

    foreach (ChallengeItemSkill skill in this.skillButtonList) {
      skill.refresh();
    }

    foreach (ChallengeItemAction action in this.oppActionList) {
      action.refresh();
    }

    foreach (ChallengeItemSkill skill in this.oppSkillList) {
      skill.refresh();
    }
  }

  private void prepareOppSkill() {
    // Post-increment moves the index to the next skill before the sequence plays, so the Count
    // comparison in onSkillFinished sees the updated value.
    BaseSystemEquipment.SkillData skData = opVsData.turnUsedSkills[skillOpponentIndex++];
    BaseChallengeSimulator.Helper_ApplySkill(opVsData, chVsData, randomizer, actionData, confChallenge, skData, ref extraSkillType, ref extraSkillValue);
    int skIndex = UtilGeneral.GetArrayIndex<string>(BaseChallengeSimulator.SKILL_CODE, skData.code);
    playSkillSequence(false, skIndex);
  }

  /// <summary>
  /// Waits one frame, so the next opponent skill does not start from inside the finish callback of
  /// the previous skill sequence.
  /// </summary>
  private void delayedPrepareOppSkill() {
    StartCoroutine(delayedFunction(prepareOppSkill));
  }

  private IEnumerator delayedFunction(EventDelegate.Callback function) {
    yield return null;
    function();
  }

  /// <summary>
  /// Styles the skill banner. Self-buff skills (0 and 5–9) use the user's sprites and label.
  /// Debuffs (1–4) use the other side's, and for an opponent skill the other side is the player.
  /// </summary>
  private void prepareSkillAnimation(int skillIndex) {
    UISprite[] mySprites;
    UILabel myLabel;
    UISprite[] oppSprites;
    UILabel oppLabel;
    if (skillSelf) {
      mySprites = playerSkillSprites;
      myLabel = playerSkillLabel;
      oppSprites = opponentSkillSprites;
      oppLabel = opponentSkillLabel;
    } else {
      mySprites = opponentSkillSprites;
      myLabel = opponentSkillLabel;
      oppSprites = playerSkillSprites;
      oppLabel = playerSkillLabel;
    }
    string skillCode = BaseChallengeSimulator.SKILL_CODE[skillIndex];

    switch (skillIndex) {
      case 0: // Stamina Recover
      case 5: // Up BREAK
      case 6: // Up GUARD
      case 7: // Up FOCUS
      case 8: // Up BURST
      case 9: // Cost STAMINA
        mySprites[0].color = color.colorSkillBGSelf;
        for (int i = 1; i < 4; i++) {
          mySprites[i].color = color.colorSkillBaseSelf;
        }
        mySprites[3].spriteName = string.Format("icon_ability_{0}", skillCode); // sprite name
        break;
      case 1: // Down BREAK
      case 2: // Down GUARD
      case 3: // Down FOCUS
      case 4: // Down BURST
        oppSprites[0].color = color.colorSkillBGVs;
        for (int i = 1; i < 4; i++) {
          oppSprites[i].color = color.colorSkillBaseVs;
        }
        oppSprites[3].spriteName = string.Format("icon_ability_{0}", skillCode); // sprite name
        break;
    }

    switch (skillIndex) {
      case 0: // Stamina Recover
      case 9: // Cost STAMINA
        mySprites[2].spriteName = "skill_cost";
        break;
      case 5: // Up BREAK
      case 6: // Up GUARD
      case 7: // Up FOCUS
      case 8: // Up BURST
        mySprites[2].spriteName = "skill_up";
        break;
      case 1: // Down BREAK
      case 2: // Down GUARD
      case 3: // Down FOCUS
      case 4: // Down BURST
        oppSprites[2].spriteName = "skill_down";
        break;
    }
    switch (skillIndex) {
      case 0: // Stamina Recover
        myLabel.text = string.Format(Localization.Get("0401 Challenge - Skill Recover"), UtilTextFormat.FormatNumber(extraSkillValue));
        break;
      case 9: // Cost STAMINA
        myLabel.text = string.Format(Localization.Get("0401 Challenge - Skill Cost"), UtilTextFormat.FormatNumber(extraSkillValue));
        break;
      case 5: // Up BREAK
      case 6: // Up GUARD
      case 7: // Up FOCUS
      case 8: // Up BURST
        // extraSkillType here is an index into the category's actions, set by Helper_ApplySkill.
        skillCode = confCategory.actions[extraSkillType].actCode;
        string skillType = Localization.Get(string.Format("0401 Type - Action {0}", skillCode));
        myLabel.text = string.Format(Localization.Get("0401 Challenge - Skill Increase"), skillType, UtilTextFormat.FormatNumber(extraSkillValue));
        break;
      case 1: // Down BREAK
      case 2: // Down GUARD
      case 3: // Down FOCUS
      case 4: // Down BURST
        skillCode = confCategory.actions[extraSkillType].actCode;
        skillType = Localization.Get(string.Format("0401 Type - Action {0}", skillCode));
        oppLabel.text = string.Format(Localization.Get("0401 Challenge - Skill Decrease"), skillType, UtilTextFormat.FormatNumber(extraSkillValue));
        break;
    }
    // A stamina recover also shows a green gain on the user's cost label.
    if (skillIndex == 0) {
      UILabel target;
      if (skillSelf) {
        target = playerCostLabel;
      } else {
        target = opponentCostLabel;
      }
      target.text = string.Format(Localization.Get("0401 Challenge - Stamina Recover"), UtilTextFormat.FormatNumber(extraSkillValue));
      target.color = color.colorSTIncrease;
    }
  }

  /// <summary>
  /// Updates the elapsedTurns variable and check if the elapsedTurns variable exceeds the limit defined in the challenge file
  /// </summary>
  /// <returns><c>true</c>, if the challenge should end <c>false</c> otherwise.</returns>
  private bool isEnd() {
    elapsedTurns++;
    return chVsData.currStamina <= 0 || opVsData.currStamina <= 0 || elapsedTurns >= confChallenge.limitTurns;
  }

  private void endChallengeSkip() {
    onChallengeSkipAuto();
  }

  private void endChallengeStart() {
    onChallengeEndStart();
  }

  private void endChallengeComplete() {
    if (!allComplete && loadComplete) {
      onChallengeEndComplete();
      allComplete = true;
    }
  }

  /// <summary>
  /// Records the index for onAnimationFinished and plays the sequence from time zero.
  /// </summary>
  private void playSequence(int sequenceIndex) {
    lastSequenceIndex = sequenceIndex;
    USSequencer seq = dataHolder.animationSequence[sequenceIndex];
    seq.SetPlaybackTime(0f);
    seq.Play();
  }

  private void playSkillSequence(bool self, int skillIndex) {
    // skillSelf must be set before prepareSkillAnimation and before the finish callback, since
    // both branch on it.
    skillSelf = self;
    prepareSkillAnimation(skillIndex);
    USSequencer seq = null;
    if (self) {
      seq = dataHolder.playerSkillSequence[skillIndex];
    } else {
      seq = dataHolder.opponentSkillSequence[skillIndex];
    }
    Debug.Log("SKILL [" + skillSelf + "] [" + skillIndex + "] " + seq.name);
    seq.SetPlaybackTime(0f);
    seq.Play();
  }

  private void disableInterface() {
    foreach (ChallengeItemSkill skill in skillButtonList) {
      skill.GetComponent<UIButton>().enabled = false;
      skill.GetComponent<BoxCollider>().enabled = false;
    }
    foreach (ChallengeItemAction action in actionButtonList) {
      action.GetComponent<UIButton>().enabled = false;
      action.GetComponent<BoxCollider>().enabled = false;
    }
    foreach (UIButton button in otherButtonList) {
      button.GetComponent<BoxCollider>().enabled = false;
      button.enabled = false;
    }
  }

  /// <summary>
  /// A skill button is re-enabled only if its item reports that it is still usable; action and
  /// other buttons always are.
  /// </summary>
  private void enableInterface() {
    foreach (ChallengeItemSkill skill in skillButtonList) {
      if (skill.isEnabled()) {
        skill.GetComponent<BoxCollider>().enabled = true;
        skill.GetComponent<UIButton>().enabled = true;
      }
    }
    foreach (ChallengeItemAction action in actionButtonList) {
      action.GetComponent<BoxCollider>().enabled = true;
      action.GetComponent<UIButton>().enabled = true;
    }
    foreach (UIButton button in otherButtonList) {
      button.GetComponent<BoxCollider>().enabled = true;
      button.enabled = true;
    }
  }

  /// <summary>
  /// Turns standalone accessories off on both mannequins before sequence 4 and back on after
  /// sequence 5.
  /// </summary>
  private void hideStandaloneAcc() {
    playerModel.toggleStandaloneAcc(false);
    opponentModel.toggleStandaloneAcc(false);
  }

  private void showStandaloneAcc() {
    playerModel.toggleStandaloneAcc(true);
    opponentModel.toggleStandaloneAcc(true);
  }
}
