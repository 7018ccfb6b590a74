/*
 * Opens the quest screen's popups. Each show method opens one registered child popup through show
 * and fills it in. The challenge result popup serves both wins and losses by switching its blocks,
 * and its confirm button is rewired each time to hide and then run the caller's callback. The
 * cutscene popup gets its finish callback, then plays data looked up by id.
 */
using UnityEngine;

public class QuestPopupInfo : BaseMultiPopupControl {
	public QuestScreen screen;
	public QuestPopupChallengeResult popupResultChallenge;
	public UIPlayAnimation popupFlightAnimation;
	public BasePopupRewards popupReward;
	public QuestPopupCutscene popupCutscene;

	private void Awake() {
		// Registers the four child popups with the base class, which show and hide act on.
		registerPopup(this.popupResultChallenge.gameObject);
		registerPopup(this.popupFlightAnimation.gameObject);
		registerPopup(this.popupReward.gameObject);
		registerPopup(this.popupCutscene.gameObject);
	}

	public void showChangeCity(string cityName) {
		// On accept the confirmation popup calls screen.doChangeCity; cancel has no callback.
		GeneralPopupConfirmation popupConfirmation = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
		popupConfirmation.activateLayoutAcceptCancel(Localization.Get("0501 City - Confirm"), string.Format(Localization.Get("0501 City - Confirm Info"), cityName), new EventDelegate.Callback(screen.doChangeCity), null);
		popupConfirmation.setLayoutAcceptCancelBtnText(Localization.Get("0000 Confirmation - Yes"),Localization.Get("0000 Confirmation - No"));
	}

	public void showChallengeWin(string vsName, int questCurrent, int questTarget, EventDelegate.Callback evt) {
		this.show(this.popupResultChallenge.gameObject);
		UtilColor UtilColor = UtilColor.GetInstance();
		// Only the current value is wrapped in the progress colour before it is formatted against
		// the target.
		string strValue = UtilColor.colorQuestProgress+UtilTextFormat.FormatNumber(questCurrent)+UtilColor.colorDefault;
		string strTaskProgress = string.Format(Localization.Get("0000 General - Value Limit"), strValue, UtilTextFormat.FormatNumber(questTarget));

		this.popupResultChallenge.winBlock.SetActive(true);
		this.popupResultChallenge.loseBlock.SetActive(false);
		this.popupResultChallenge.winNameLabel.text = vsName;
		this.popupResultChallenge.winTaskLabel.text = strTaskProgress;

		UIButton confirmBtn = this.popupResultChallenge.confirmButton;
		// Set replaces any earlier handlers, so repeated shows do not stack callbacks; hide runs
		// before evt.
		EventDelegate.Set(confirmBtn.onClick, new EventDelegate.Callback(this.hide));
		EventDelegate.Add(confirmBtn.onClick, evt);
	}

	public void showChallengeLose(string vsName, bool isCondReduced, int condChange, int condAfter, EventDelegate.Callback evt) {
		this.show(this.popupResultChallenge.gameObject);
		this.popupResultChallenge.winBlock.SetActive(false);
		this.popupResultChallenge.loseBlock.SetActive(true);
		this.popupResultChallenge.loseNameLabel.text = vsName;
		// Without a reduction the alternative block is shown instead of the before/after values.
		if(!isCondReduced) {
			this.popupResultChallenge.cond1Block.SetActive(false);
			this.popupResultChallenge.cond2Block.SetActive(true);

		} else {
			// condChange may arrive negative; the absolute value gives condBefore = condAfter +
			// change. For example, an after value of 70 and a change of -10 show 80 before.
			condChange = Mathf.Abs(condChange);
			int condBefore = (condAfter + condChange);

			this.popupResultChallenge.cond1Block.SetActive(true);
			this.popupResultChallenge.cond2Block.SetActive(false);
			this.popupResultChallenge.condBeforeLabel.text = UtilTextFormat.FormatNumber(condBefore);
			this.popupResultChallenge.condAfterLabel.text = UtilTextFormat.FormatNumber(condAfter);
			this.popupResultChallenge.loseInfoLabel.text = string.Format(Localization.Get("0501 Challenge - Condition Reduce"),UtilTextFormat.FormatNumber(condChange));
		}

		UIButton confirmBtn = this.popupResultChallenge.confirmButton;
		EventDelegate.Set(confirmBtn.onClick, new EventDelegate.Callback(this.hide));
		EventDelegate.Add(confirmBtn.onClick, evt);
	}

	public void showFlightAnimation() {
		this.show(this.popupFlightAnimation.gameObject);
		this.popupFlightAnimation.Play(true, false);
	}

	public void showCutscene(string cutsceneId, EventDelegate.Callback onFinish) {
		this.show(this.popupCutscene.gameObject);

		// A caller's onFinish replaces hide, so that callback must close the popup itself.
		if(onFinish == null) {
			this.popupCutscene.onFinished = hide;
		} else {
			this.popupCutscene.onFinished = onFinish;
		}

		this.popupCutscene.playCutscene(SystemCutsceneData.GetInstance().getSystemCutsceneById(cutsceneId));
	}

	public void showReward(BaseReward rewards) {
		this.show(this.popupReward.gameObject);
		this.popupReward.setReward(rewards);
	}
}
