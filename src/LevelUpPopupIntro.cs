/*
 * Fills the level-up popup's four labels: the new level and three config limits, each written as a
 * formatted number into its localized template.
 */
using UnityEngine;

public class LevelUpPopupIntro : MonoBehaviour
{
	public UILabel levelupLabel;

	public UILabel maxStatLabel;

	public UILabel trainingPointLabel;

	public UILabel maxStaminaLabel;

	public void setValue(int levelup, int maxStat, int trainingPoint, int maxStamina)
	{
		string levelFormat = Localization.Get("0000 General - Level");
		string statsFormat = Localization.Get("0008 Intro - Label Stats");
		string trainingFormat = Localization.Get("0008 Intro - Label Training Point");
		string staminaFormat = Localization.Get("0008 Intro - Label Stamina");
		// Each template must hold a {0} slot for the formatted number.
		levelupLabel.text = string.Format(levelFormat, UtilTextFormat.FormatNumber((long)levelup));
		maxStatLabel.text = string.Format(statsFormat, UtilTextFormat.FormatNumber((long)maxStat));
		trainingPointLabel.text = string.Format(trainingFormat, UtilTextFormat.FormatNumber((long)trainingPoint));
		maxStaminaLabel.text = string.Format(staminaFormat, UtilTextFormat.FormatNumber((long)maxStamina));
	}
}
