/*
 * Plays the lottery machine animation and applies the draw result once both the server reply and a
 * minimum animation time have arrived. initialize picks an Animation and two clip names from the
 * machine's category, cost type and use count, loops the idle clip, arms the swipe handler and
 * sends the use request at once. A swipe plays the open clip, sound and particles and starts a
 * timer. The request callback and the timer each set a flag and call checkCompletionStatus, which
 * acts only when both are set, then applies the rewards and fills the result popup.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class LotteryAnimationProgress : MonoBehaviour
{
	/// <summary>
	/// Seconds counted from the swipe before a result may be shown, even if the reply came earlier.
	/// </summary>
	private const float MIN_ANIMATION_TIME = 2.5f;
	public LotteryScreen screen;
	public LotterySwipeHandler swipeHandler;
	public Animation animationCardToken;
	public Animation animationCardGold;
	public Animation animationCardFiveToken;
	public Animation animationCardFiveGold;
	public Animation animationConsumablesToken;
	public Animation animationEquipmentTokenOne;
	public Animation animationEquipmentTokenFew;
	public Animation animationEquipmentGold;
	private bool isMinTimeAchieved;
	private bool isRequestComplete;
	private Animation currAnimation;
	private string idleClipName;
	private string activeClipName;
	private JObject reqResult;

	public void initialize (BaseSystemLottery machineData, int useCount)
	{
		isRequestComplete = false;
		isMinTimeAchieved = false;
		currAnimation = null;

		// Example: category "cards", costType "gold" and useCount 5 select animationCardFiveGold
		// with the three-card open clip; any useCount other than 1 takes the multi-card branch.
		switch (machineData.category) {
		case "cards":
			if (useCount == 1) {
				currAnimation = (machineData.costType == "token") ? animationCardToken : animationCardGold;
				idleClipName = "CardGacha_Idle_custom2";
				activeClipName = "CardGacha_Open_1";
			} else {
				currAnimation = (machineData.costType == "token") ? animationCardFiveToken : animationCardFiveGold;
				idleClipName = "CardGacha_Idle_custom2";
				activeClipName = "CardGacha_Open_3_custom";
			}
			break;
		case "consumables":
			currAnimation = animationConsumablesToken;
			idleClipName = "ConsGacha_Idle_custom";
			activeClipName = "ConsGacha_Open_vfx";
			break;
		case "equipments":
			switch (machineData.costType) {
			case "token":
				currAnimation = (machineData.costQty == 1) ? animationEquipmentTokenOne : animationEquipmentTokenFew;
				idleClipName = "EquipmentGacha_idle_custom";
				activeClipName = "EquipmentGacha_open 1";
				break;
			case "gold":
				currAnimation = animationEquipmentGold;
				idleClipName = "EquipmentGacha_idle_custom";
				activeClipName = "EquipmentGacha_open 1";
				break;
			}
			break;
		}
		// An unknown category, or an equipment machine whose cost type is neither token nor gold,
		// leaves currAnimation null, so nothing plays and no request is sent.
		if (currAnimation == null) {
			return;
		}

		currAnimation.gameObject.SetActive(true);
		currAnimation.Play(idleClipName);
		swipeHandler.activateSwipeHandling(new EventDelegate.Callback(startMachineAnimation));

		LotteryAction action = LotteryAction.GetInstance();
		action.useMachine(machineData, useCount, onUseMachineRequestComplete);
	}

	private void startMachineAnimation ()
	{
		// Invoke finds the method by its name string, so renaming setMinAnimTimeAchieved stops the
		// timer without a compile error.
		Invoke("setMinAnimTimeAchieved", MIN_ANIMATION_TIME);
		currAnimation.Play(activeClipName);
		currAnimation.GetComponent<AudioSource>().Play();
		currAnimation.GetComponentInChildren<ParticleSystem>().Play(true);
	}

	private void onUseMachineRequestComplete (string type, JObject result)
	{
		reqResult = result;
		isRequestComplete = true;
		checkCompletionStatus();
	}
	
	private void setMinAnimTimeAchieved ()
	{
		isMinTimeAchieved = true;
		checkCompletionStatus();
	}

	private void checkCompletionStatus ()
	{
		// Both the reply and the timer call this, and whichever comes second proceeds. A reply 1 s
		// after the swipe shows the result at 2.5 s; a reply at 4 s shows it at 4 s.
		if (isRequestComplete && isMinTimeAchieved && reqResult != null) {
			// Flags are cleared first so that a later call cannot apply the same reward twice.
			isRequestComplete = false;
			isMinTimeAchieved = false;
			screen.popupControlBackground.showResult();

			BaseReward machineResult = reqResult["machineresult"].ToObject<BaseReward>();
			BaseUserSelf.UserEquipment[] newEquips = reqResult["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
			BaseUserSelf.UserCard[] newCards = reqResult["newcards"].ToObject<BaseUserSelf.UserCard[]>();
			string category = (string)reqResult["category"];
			
			// get spirit increment
			int spiritIncr = (int) reqResult["spiritincr"];
			
			UserSelf userSelf = UserSelf.GetInstance();
			userSelf.modifySpirit(spiritIncr);
			
			BaseUserSelf.AddExperienceReturnData expData, repData;
			userSelf.claimRewards(machineResult, newCards, newEquips, out expData, out repData);

			switch (category) {
			case "cards":
				screen.popupControlBackground.popupResult.setData(newCards);
				break;
			case "equipments":
				screen.popupControlBackground.popupResult.setData(newEquips[0]);
				break;
			case "consumables":
				screen.popupControlBackground.popupResult.setData(machineResult.consumables[0]);
				break;
			}

			screen.popupControlBackground.screen.footer.updateFooter();

			// we need to do this after applying above popup, to show animation straight up when card result arrives
			currAnimation.gameObject.SetActive(false);

			// Cleared so that a later call without a new reply fails the null check.
			reqResult = null;
			
			UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.THE_FORTUNE_BOY);
		}
	}
}
