/*
 * Positions and fills a tooltip for an equipment entry next to a given transform. show decides
 * whether durability appears and computes a position from the target. It then hands off to
 * setTooltip, which fills skill, grade, name, required level, slot icons and non-zero stats. The
 * horizontal side comes from the inherited behaviour setting or, by default, from which side of
 * zero the target sits on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentPopupTooltip : ItemTooltipBase {

	public Transform container;
	public UILabel nameLabel;
	public UILabel reqLvlLabel;
	public List<UISprite> slotSprites;
	public UILabel durrLabel;
	public List<UILabel> statLabels;
	public GameObject containerDurability;
	public GameObject containerSkill;
	public UISprite skillSprite;
	public UILabel skillLabel;
	public UILabel gradeLabel;

	public void show (EquipmentDetailBase.EquipmentData equip, Transform t) {
		// Only entries of type EQUIPMENT have durability; other types hide the durability block.
		if (equip.equipmentType == BaseCardEquipment.CardEquipmentType.EQUIPMENT) {
			int durr = equip.durability;
			int maxDurr = equip.maxDurr;
			showDurability(durr, maxDurr);
		}
		else {
			hideDurability();
		}

		// Dividing by lossyScale and multiplying by localScale removes only the parents' scale
		// from the world position; e.g. a parent scale of 0.0025 turns x = 0.5 into 200.
		float x = t.position.x / t.lossyScale.x * t.localScale.x;
		float y = t.position.y / t.lossyScale.y * t.localScale.y;
		// The tooltip sits 230 below the target, kept between -224 and 20; e.g. y = 100 gives -130
		// and y = 300 gives 20.
		y = Mathf.Clamp(y - 230f, -224f, 20f);
		if (behaviour == Behaviour.FORCE_LEFT) x -= 200f;
		else if (behaviour == Behaviour.FORCE_RIGHT) x += 370f;
		else {
			// By default a target right of zero gets the tooltip shifted 200 to the left, any
			// other target 370 to the right.
			if (x > 0) x -= 200f;
			else x += 370f;
		}

		setTooltip(equip, x, y);
	}

	private void showDurability (int eqDur, int eqMaxDur) {
		UtilColor utilColor = UtilColor.GetInstance();
		string color = utilColor.colorDurrFull;
		if (eqDur < eqMaxDur) color = utilColor.colorDurrValue;

		durrLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
			color + UtilTextFormat.FormatNumber(eqDur) + utilColor.colorDurrMax,
			UtilTextFormat.FormatNumber(eqMaxDur));

		containerDurability.SetActive(true);
	}

	private void hideDurability () {
		containerDurability.SetActive(false);
	}

	private void setTooltip (EquipmentDetailBase.EquipmentData equip, float x, float y) {
		Vector3 pos = new Vector3(x, y, 0f);
		container.transform.localPosition = pos;

		// An empty or null skill code hides the skill block and skips the config lookup.
		if (string.IsNullOrEmpty(equip.skill.code)) {
			containerSkill.SetActive(false);
		}
		else {
			containerSkill.SetActive(true);

			Dictionary<string, BaseSystemConfig.ChallengeSkill> skills = SystemConfig.GetInstance().config.confActivity.challenge.skills;
			int skillLevel = equip.skill.level;
			string skillCode = equip.skill.code;

			string skillName = Localization.Get("0000 Skill - " + skillCode);
			// modpercent is indexed by skill level and holds a fraction, so 0.15 becomes 15. A
			// code missing from the dictionary makes the indexer throw, and so does a level past
			// the end of modpercent.
			int percentValue = Mathf.RoundToInt(skills[skillCode].modpercent[skillLevel] * 100f);

			skillSprite.spriteName = "icon_ability_" + skillCode;
			skillLabel.text = string.Format(Localization.Get("0000 Skill - Show Effect"),
				skillName,
				UtilTextFormat.FormatNumber(percentValue));
		}

		Color gradeColor = UtilColor.GetEquipmentGradeColor(equip.grade);
		string gradeValue = Localization.Get("0000 Equipment - Grade " + equip.grade).ToUpper();
		gradeLabel.text = string.Format(Localization.Get("0000 Equipment - Show Grade"), gradeValue);
		gradeLabel.color = gradeColor;
		nameLabel.text = equip.name;
		nameLabel.color = gradeColor;

		string valLabel = Localization.Get("0701 Popup Tooltip - Label Req Level");
		reqLvlLabel.text = string.Format(valLabel, UtilTextFormat.FormatNumber(equip.equipLvl));

		// Slot sprites up to numSlots are shown and the rest hidden; the first numUsedSlot get the
		// 01 sprite and the others the 02 sprite. E.g. 4 slots with 1 used give one 01 and three
		// 02 sprites.
		for (int i=0;i<slotSprites.Count;i++) {
			if (i < equip.numSlots) {
				slotSprites[i].gameObject.SetActive(true);
			}
			else {
				slotSprites[i].gameObject.SetActive(false);
				continue;
			}

			if (i < equip.numUsedSlot) {
				slotSprites[i].spriteName = "card_block_slot_addcard_01";
			}
			else {
				slotSprites[i].spriteName = "card_block_slot_addcard_02";
			}
		}

		UtilColor utilColor = UtilColor.GetInstance();
		string[] equipmentStats = BaseStats.StatString;

		// All stat labels are hidden first, so labels from a previously shown entry do not stay
		// visible.
		for (int i=0;i<statLabels.Count;i++) {
			statLabels[i].gameObject.SetActive(false);
		}

		// j counts shown labels: zero stats are skipped and the rest fill labels from the front in
		// StatString order, so statLabels needs at least as many entries as there are non-zero
		// stats.
		int j = 0;
		for (int k=0;k<equipmentStats.Length;k++) {
			string statString = equipmentStats[k];
			int statValue = equip.totalStats[statString];
			if (statValue != 0) {
				// Negative values get the minus color and positive ones the plus color;
				// GetDiffValue formats the number.
				string statColor = statValue < 0 ? utilColor.colorEqpMinus : utilColor.colorEqpPlus;
				string value = statColor + UtilGeneral.GetDiffValue(statValue);

				statLabels[j].gameObject.SetActive(true);
				statLabels[j].text = string.Format(Localization.Get("0000 General - Stat"), statString, value);
				j++;
			}
		}
	}

}
