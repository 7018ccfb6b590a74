/*
 * Fills the result popup shown after a consumable is used. A consumable in the "recover" category
 * shows the injury block, comparing the owning screen's injury snapshot with the user's current
 * injury. Any other consumable shows the general block, with one currency slot per effect and a
 * sentence naming what was replenished. Both blocks are hidden first, so only the chosen one stays
 * visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoodsPopupResult : MonoBehaviour
{
	/// <summary>
	/// Owning screen; its injuryBefore snapshot must be non-null when a recover consumable is
	/// shown, because its fields are read directly.
	/// </summary>
	public GoodsScreen screen;
	public GameObject generalBlock;
	public GameObject contentCurrency1;
	public GameObject contentCurrency2;
	
	/// <summary>
	/// Slot objects for the one-effect and two-effect layouts; currencyList points at whichever
	/// list the effect count picks.
	/// </summary>
	public List<GameObject> currencyList1;
	public List<GameObject> currencyList2;
	private List<GameObject> currencyList;
	public int currencyBlockSize;
	public UILabel infoLabel;

	public GameObject injuryBlock;
	public UILabel injuryTypeLabel;
	public UILabel injuryTimeLabel;
	public UILabel injuryInfoLabel;
	
	public void show(BaseSystemConsumable consumable) {
		generalBlock.SetActive(false);
		injuryBlock.SetActive(false);
		
		if (consumable.category == "recover") {
			injuryBlock.SetActive(true);
			
			UserSelf u = UserSelf.GetInstance();
			int t = UtilTime.GetCurrentTimestamp();
			
			int oldType = screen.injuryBefore.type;
			int oldState = screen.injuryBefore.state;
			// Time left is the recovery timestamp minus now, so recovery 1000 and now 400 gives
			// 600 before formatting. A current injury with a negative state counts as zero left,
			// and the same test picks the info text below.
			int oldTimeLeft = screen.injuryBefore.recovery - t;
			int newTimeLeft = u.injury.state >= 0 ? u.injury.recovery - t : 0;
			
			string injType = Localization.Get(string.Format("0000 Injury Type {0}", oldType));
			string injState = Localization.Get(string.Format("0000 Injury State {0}", oldState));
			string oldTime = UtilTime.GetFormattedTimeLeft(oldTimeLeft, UtilTime.TimeFormat.HOURMINUTESECONDS);
			string newTime = UtilTime.GetFormattedTimeLeft(newTimeLeft, UtilTime.TimeFormat.HOURMINUTESECONDS);
			
			injuryTypeLabel.text = string.Format(Localization.Get("0000 Injury Info"), injType, injState);
			injuryTimeLabel.text = string.Format(Localization.Get("2401 Popup Result - Recover Reduce"), oldTime, newTime);
			
			if (u.injury.state < 0) {
				injuryInfoLabel.text = Localization.Get("2401 Popup Result - Recover Info 1");
			} else {
				injuryInfoLabel.text = Localization.Get("2401 Popup Result - Recover Info 2");
			}
		} else {
			generalBlock.SetActive(true);
			
			Dictionary<string, int> effect = consumable.effect;
			
			UserSelf u = UserSelf.GetInstance();
			BaseSystemConfig conf = SystemConfig.GetInstance().config;
			int maxEnergy = conf.confEnergy.max;
			int maxCondition = conf.confCondition.max;
			
			// labels
			string infoMax = Localization.Get("2401 Info - Full");
			string infoText = Localization.Get("2401 Info - Replenish");
			string infoEffect = string.Empty;
			List<string> effectList = new List<string>();
			
			// show currency
			if (effect.Count == 1) {
				currencyList = currencyList1;
				contentCurrency1.SetActive(true);
				contentCurrency2.SetActive(false);
			} else if (effect.Count == 2) {
				currencyList = currencyList2;
				contentCurrency1.SetActive(false);
				contentCurrency2.SetActive(true);
			}
			for (int i = 0; i < currencyList.Count; i++) {
				currencyList[i].SetActive(true);
			}
			
			// loop
			int count = 0;
			// Slots are filled in the dictionary's iteration order. A key other than energy or
			// condition still uses up a slot, but it leaves that slot's icon and label untouched
			// and adds no effect name.
			foreach (KeyValuePair<string, int> fx in effect) {
				UISprite icon = currencyList[count].transform.Find("Icon Currency").GetComponent<UISprite>();
				UILabel label = currencyList[count].transform.Find("Label Currency").GetComponent<UILabel>();
				
				switch (fx.Key) {
					case "energy":
						icon.spriteName = "home_icon_energy_01";
						// Shows the current value, or the Full text once the value equals the
						// configured maximum.
						label.text = (u.energy != maxEnergy) ? UtilTextFormat.FormatNumber(u.energy) : infoMax;
						effectList.Add(Localization.Get("2401 Effect - Energy"));
						break;
					case "condition":
						icon.spriteName = "home_icon_cnd_01";
						label.text = (u.condition != maxCondition) ? string.Format(Localization.Get("0000 General - Condition"), UtilTextFormat.FormatNumber(u.condition)) : infoMax;
						effectList.Add(Localization.Get("2401 Effect - Condition"));
						break;
				}
				count++;
			}
			for (int i = count; i < currencyList.Count; i++) {
				currencyList[i].SetActive(false);
			}
			
			// format effects
			int len = effectList.Count;
			// One name stands alone and two use the Two format. More names fold left with Multiple
			// 1 and finish with Multiple 2, so A, B, C becomes Multiple 2(Multiple 1(A, B), C).
			if (len == 1) {
				infoEffect = effectList[0];
			} else if (len == 2) {
				infoEffect = string.Format(Localization.Get("2401 Effect - Two"), effectList[0], effectList[1]);
			} else if (len > 2) {
				infoEffect = effectList[0];
				int i = 1;
				for (; i < len - 1; i++) {
					infoEffect = string.Format(Localization.Get("2401 Effect - Multiple 1"), infoEffect, effectList[i]);
				}
				infoEffect = string.Format(Localization.Get("2401 Effect - Multiple 2"), infoEffect, effectList[i]);
			}
			
			infoLabel.text = string.Format(infoText, infoEffect);
		}
	}
}
