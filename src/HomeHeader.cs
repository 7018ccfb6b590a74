/*
 * Draws the home header: level, generation, experience, energy, condition, gold and cash, plus
 * countdowns to the next energy and condition regeneration. Awake caches the user and config, then
 * calls updateScreen. updateScreen first applies any pending regeneration, then writes every label
 * and bar, and finally refreshes the countdowns. The refill popups receive updateScreen as their
 * callback, so the header redraws after a refill.
 */
using UnityEngine;

public class HomeHeader : MonoBehaviour {
	
	public UILabel levelLabel;
	public UILabel labelLevelMax;
	public UILabel generationLabel;
	public UILabel expLabel;
	public UISprite expSprite;
	
	public UILabel energyLabel;
	public UISprite energySprite;
	
	public UILabel conditionLabel;
	public UISprite conditionSprite;
	
	public UILabel goldLabel;
	public UILabel cashLabel;
	public UIButton btnAddGold;
	
	public GameObject energyCountdown;
	public UILabel energyTimeLabel;
	public Transform energyCurrency;
	
	public GameObject conditionCountdown;
	public UILabel conditionTimeLabel;
	public Transform conditionCurrency;
	
	
	private UserSelf user;
	private BaseSystemConfig config;
	/// <summary>
	/// Set in Awake before the first updateScreen; until then, updateScreen returns at once.
	/// </summary>
	private bool isInit = false;
	
	void Awake() {
		this.user = UserSelf.GetInstance();
		this.config = SystemConfig.GetInstance().config;
		this.isInit = true;
		
		this.btnAddGold.isEnabled = ConfigBuild.PREMIUM_ENABLED;
		updateScreen();
	}
	
	/// <summary>
	/// Snapshots energy and condition, then lets the user apply regeneration. For each value that
	/// rose, it spawns a plus animation under that currency's transform showing the gain, so energy
	/// going from 7 to 9 passes 2 to GetDiffValue.
	/// </summary>
	private void checkEnergyCondRegen() {
		int prevEnergy = this.user.energy;
		int prevCond = this.user.condition;
		
		this.user.checkEnergyCondRegen();
		
		// show currency animation
		if (this.user.energy > prevEnergy) {
			string plusEn = UtilGeneral.GetDiffValue(this.user.energy - prevEnergy);
			GameObject go = UtilGeneral.ShowPrefab("00 Prefab/General/General - Currency Animation Plus", this.energyCurrency);
			go.GetComponent<CurrencyAnimation>().setText(plusEn);
		}
		if (this.user.condition > prevCond) {
			string plusCond = UtilGeneral.GetDiffValue(this.user.condition - prevCond);
			GameObject go = UtilGeneral.ShowPrefab("00 Prefab/General/General - Currency Animation Plus", this.conditionCurrency);
			go.GetComponent<CurrencyAnimation>().setText(plusCond);
		}
	}
	
	/// <summary>
	/// Runs only while a countdown is visible. A negative regen time on a visible countdown means
	/// regeneration is due.
	/// </summary>
	private void updateEnergyCondRegen() {
		if (energyCountdown.activeSelf || conditionCountdown.activeSelf) {
			int timestamp = UtilTime.GetCurrentTimestamp();
			int enRegen = this.user.getEnergyRegenTime(timestamp);
			int condRegen = this.user.getCondRegenTime(timestamp);
			
			bool isEnergyReady = (energyCountdown.activeSelf && enRegen < 0);
			bool isCondReady = (conditionCountdown.activeSelf && condRegen < 0);
			
			// Applies regeneration, redraws energy and condition, and re-shows each countdown only
			// if that value is not at maximum. It then calls itself to pick up the next countdown;
			// the recursion ends once no visible countdown has a negative time.
			if (isEnergyReady || isCondReady) {
				this.checkEnergyCondRegen();
				
				// update display
				int maxEnergy = this.config.confEnergy.max;
				int maxCondition = this.config.confCondition.max;
				
				this.energySprite.fillAmount = (float) this.user.energy / (float) maxEnergy;
        		this.energyLabel.text = string.Format(Localization.Get("0000 General - Value Limit"), UtilTextFormat.FormatNumber(this.user.energy), UtilTextFormat.FormatNumber(maxEnergy));
				
				this.conditionSprite.fillAmount = (float) this.user.condition / (float) maxCondition;
				this.conditionLabel.text = string.Format(Localization.Get("0000 General - Condition"), UtilTextFormat.FormatNumber(this.user.condition));
				
				energyCountdown.SetActive(!this.user.isEnergyMax());
				conditionCountdown.SetActive(!this.user.isCondMax());
				
				updateEnergyCondRegen();
			} else {
				if(!isEnergyReady)  {
					this.energyTimeLabel.text = UtilTime.GetFormattedTimeLeft(enRegen, UtilTime.TimeFormat.TIMELEFT);
				}
				
				if(!isCondReady) {
					this.conditionTimeLabel.text = UtilTime.GetFormattedTimeLeft(condRegen, UtilTime.TimeFormat.TIMELEFT);
				}
			}
		}
	}
	
	public void updateScreen() {
		if (!this.isInit) {
			return;
		}
		
		checkEnergyCondRegen();
		user.checkCardSlots();
		
		int maxEnergy = this.config.confEnergy.max;	
		int maxCondition = this.config.confCondition.max;
		float expRate = this.user.getNextExpRate();
		
		this.levelLabel.text = UtilTextFormat.FormatNumber(this.user.level);
		// The empty first argument leaves only the maximum part of the value-limit format.
		this.labelLevelMax.text = string.Format(Localization.Get("0000 General - Value Limit"), string.Empty, UtilTextFormat.FormatNumber(this.config.confCharExp.maxLvl));
		this.generationLabel.text = UtilTextFormat.FormatNumber(this.user.generation);
		this.expSprite.fillAmount = expRate;
		
		this.energyLabel.text = string.Format(Localization.Get("0000 General - Value Limit"), UtilTextFormat.FormatNumber(this.user.energy), UtilTextFormat.FormatNumber(maxEnergy));
		this.energySprite.fillAmount = (float) this.user.energy / (float) maxEnergy;

		
		this.conditionLabel.text = string.Format(Localization.Get("0000 General - Condition"), UtilTextFormat.FormatNumber(this.user.condition));
		this.conditionSprite.fillAmount = (float) this.user.condition / (float) maxCondition;
		this.conditionLabel.color = UtilColor.GetInstance().getColorCondition(this.user.condition);
		
		this.goldLabel.text = UtilTextFormat.FormatNumber(this.user.gold);
		this.cashLabel.text = UtilTextFormat.FormatNumber(this.user.cash);
		
		// A next-experience amount of -1 means there is no further level, so the level-max text
		// replaces the rate.
		this.expLabel.text = (this.user.getNextExpAmmount() != -1) ? this.user.getNextExpRateString() : Localization.Get("0201 Header - Level Max");
		
		this.energyCountdown.SetActive(!this.user.isEnergyMax());
		this.conditionCountdown.SetActive(!this.user.isCondMax());
		
		// Refreshes the countdown texts, applying regeneration again if one has already come due.
		updateEnergyCondRegen();
	}
	
	public void showPopupRefillEnergy() {
		// updateScreen is passed as the popup's callback so the header redraws after a refill.
		PopupRecovery.ShowPopupRefill(PopupRecovery.RecoverType.REFILL_ENERGY, updateScreen);
	}
	
	public void showPopupRefillCondition() {
		PopupRecovery.ShowPopupRefill(PopupRecovery.RecoverType.REFILL_CONDITION, updateScreen);
	}

}
