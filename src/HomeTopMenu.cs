/*
 * Runs the home screen's top bar: spirit and reputation amounts, notification badges, and buttons
 * for regeneration, spirit info, the to-do list and mail. Awake caches the user, persistence and
 * mail singletons and wires every button. updateData and updateNotification are then called from
 * outside to refresh the text and badges. Spirit changes are read from the shared
 * HomeScreen.PoolVisualDiffSpirit queue and shown one at a time through a tween that plays
 * forward, holds, plays back and then picks up the next entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WellFired;

public class HomeTopMenu : MonoBehaviour {
    
	public HomeScreen screen;

    public UIButton btnRegeneration;
    public UIButton btnSpirit;
    public UIButton btnToDo;
    public UIButton btnMail;
    public GameObject spiritContainer;
    public UILabel labelAmountSpirit;
    public UILabel labelDiffSpirit;
    public UILabel labelAmountFame;
    public GameObject iconNewToDo;
    public GameObject iconNewMail;
    public UILabel labelNewRoutine;
    public UITweener tweenSpirit;

    private UserSelf userData;
    private UserPersistence persistence;
    private MailGetter mailGetter;

    private int minRegenLvl;
    private bool isTweeningForward;

    private void Awake() {
        userData = UserSelf.GetInstance();
        persistence = UserPersistence.GetInstance();
        mailGetter = MailGetter.GetInstance();

		minRegenLvl = SystemConfig.GetInstance().config.confCharExp.regenLvl;

        // Hidden until updateNotification finds the user level at or above the configured
        // regeneration level.
        btnRegeneration.gameObject.SetActive(false);
        EventDelegate.Set(btnRegeneration.onClick, openPopupConfirmRegeneration);
        EventDelegate.Set(btnSpirit.onClick, PopupSpiritInfo.ShowPopup);
        EventDelegate.Set(btnToDo.onClick, openPopupToDo);
        EventDelegate.Set(btnMail.onClick, openPopupMail);
        EventDelegate.Set(tweenSpirit.onFinished, onTweenSpiritFinished);
    }

    /// <summary>
    /// Takes the oldest queued change and starts the forward tween, and onTweenSpiritFinished
    /// continues the chain. With a queue of +5 then -3, +5 shows in the plus colour, holds for 2.5
    /// s and tweens back, then -3 shows in the minus colour, and this repeats until the queue is
    /// empty.
    /// </summary>
    public void showVisualDiffSpirit() {
        if (HomeScreen.PoolVisualDiffSpirit.Count <= 0) return;

        int value = HomeScreen.PoolVisualDiffSpirit[0];
        labelDiffSpirit.text = UtilGeneral.GetDiffValue(value);
        labelDiffSpirit.color = value < 0 ? UtilColor.GetInstance().colorSpiritDiffMinus : UtilColor.GetInstance().colorSpiritDiffPlus;

        isTweeningForward = true;
        tweenSpirit.gameObject.SetActive(true);
        tweenSpirit.PlayForward();
        HomeScreen.PoolVisualDiffSpirit.RemoveAt(0);
    }

    public void showVisualNewGuide() {
        screen.blockIntroGoals.blockAnim.SetActive(true);

		// Rewinds the tutorial_todo clip to its start so the hint plays from the beginning each
		// time.
		AnimationState anim = screen.blockIntroGoals.animation["tutorial_todo"];
		anim.time = 0;
        screen.blockIntroGoals.animation.Play();
    }

    public void updateNotification() {
        btnRegeneration.gameObject.SetActive(userData.level >= minRegenLvl);
        iconNewToDo.SetActive(hasNewToDo());
        iconNewMail.SetActive(mailGetter.getUnreadMail() > 0);

        int newRoutine = userData.getIncompleteRoutine();
        if (newRoutine > 0) {
            labelNewRoutine.gameObject.SetActive(true);
            labelNewRoutine.text = UtilTextFormat.FormatNumber(newRoutine);
        } else {
            labelNewRoutine.gameObject.SetActive(false);
        }
    }

    public void updateData() {
        labelAmountSpirit.text = UtilTextFormat.FormatNumber(userData.spirit);
        labelAmountFame.text = UtilTextFormat.FormatNumber(userData.reputation);
    }
    
    private void openSceneFame() {
        SceneManager.GetInstance().gotoScene("0901 Fame Screen");
    }

    private void openPopupToDo() {
        UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup General - Todo List");
    }

    private void openPopupMail() {
        UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Mail");
    }

    private void openPopupConfirmRegeneration() {
        GameObject obj = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation Regeneration");
        RegenerationPopup popupCtrl = obj.GetComponent<RegenerationPopup>();
        popupCtrl.showIntro(screen);
    }
    
    /// <summary>
    /// True when any quest is completed. For a club member, it is also true when a club fixture
    /// falls on today's server date, its hour has been reached, its live value is not negative and
    /// it has not been marked watched.
    /// </summary>
    private bool hasNewToDo() {
        if (userData.isAnyQuestCompleted()) return true;

        if (!string.IsNullOrEmpty(userData.clubDetails.clubID)) {
            DateTime now = UtilTime.GetServerDateTime();
            List<BaseCompetitionData.ClubFixturesData> fixtures = ClubFixtureGetter.GetInstance().getFixtures();

            foreach (BaseCompetitionData.ClubFixturesData item in fixtures) {
                DateTime date = UtilTime.GetServerDateTime(item.timestamp);
                if (now.Date == date.Date && now.Hour >= date.Hour && item.live >= 0 && !persistence.matches.isMatchWatched(item.hashID)) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The same onFinished event fires after both directions, so isTweeningForward decides whether
    /// to start the hold delay or to hide the tween and show the next queued value.
    /// </summary>
    private void onTweenSpiritFinished() {
        if (isTweeningForward) {
            StartCoroutine(delayVisualDiffSpirit());
        } else {
            tweenSpirit.gameObject.SetActive(false);
            showVisualDiffSpirit();
        }
    }

    private IEnumerator delayVisualDiffSpirit() {
        yield return new WaitForSeconds(2.5f);
        isTweeningForward = false;
        tweenSpirit.PlayReverse();
    }
}
