/*
 * Shows one skill from a challenge simulation: its icon and the modifier percent for its current
 * level. When extraEnabled is set, it also shows whether the skill was used this turn or is
 * disabled. setSkill picks the skill by index from the VSData's skills list. refresh then looks up
 * the configured modpercent table by skill code and indexes it by level.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class ChallengeItemSkill : MonoBehaviour
{
	public bool extraEnabled;
	
	public UILabel levelLabel;
	public UISprite iconSprite;
	public GameObject blockOn;
	public GameObject blockDisable;

	BaseSystemEquipment.SkillData skillData;
	BaseChallengeSimulator.VSData vsData;
	
	#region INITIALIZATION
	
	[ContextMenu("InitFind")]
	public void InitFind() {
		levelLabel		= transform.Find("Label Level").GetComponent<UILabel>();
		iconSprite	= transform.Find("Icon Ability").GetComponent<UISprite>();
		// The on and disable blocks are only looked up when extraEnabled is set, matching their
		// use in refresh.
		if(extraEnabled) {
			blockOn		= transform.Find("Block Ability On").gameObject;
			blockDisable	= transform.Find("Block Disable").gameObject;
		}
	}
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		levelLabel.registerToUtilLocalizer(false);
	}
	#endregion
	
	public void setSkill(BaseChallengeSimulator.VSData data, int skillIdx)
	{
		vsData = data;
		skillData = data.skills[skillIdx];
	}
	
	public BaseSystemEquipment.SkillData getSkill()
	{
		return skillData;
	}

	public void refresh()
	{
		// Inactive slots are left untouched, so hidden items keep stale values until they are
		// shown and refreshed.
		if(gameObject.activeSelf)
		{
			Dictionary<string, BaseSystemConfig.ChallengeSkill> skillTable = SystemConfig.GetInstance().config.confActivity.challenge.skills;
			// The stored fraction becomes a whole percent: a modpercent of 0.15 rounds to 15.
			int modPerc = Mathf.RoundToInt(skillTable[skillData.code].modpercent[skillData.level]*100);
			
			levelLabel.text = string.Format(Localization.Get("0000 General - Percent"),
                                           UtilTextFormat.FormatNumber(modPerc));
	        iconSprite.spriteName 	= string.Format("icon_ability_{0}", skillData.code);
			if(extraEnabled) {
				blockOn.SetActive( vsData.turnUsedSkills.Contains(skillData));
				blockDisable.SetActive( vsData.disabledSkill.Contains(skillData));
			}
		}
	}
	
	/// <summary>
	/// False when the object is hidden, or when the stored skill is no longer in the simulator's
	/// current skills list.
	/// </summary>
	public bool isEnabled()
	{
		return gameObject.activeSelf && vsData.skills.Contains(skillData);
	}
}
