/*
 * Shows the action played this turn in a clash: the background is tinted by action group, and the
 * row shows the localized action name, the stamina cost and the current damage. setSkill reads
 * everything through the VSData's turnActType, which is used as the key into the category's
 * actions and into the damage and cost tables.
 */
using UnityEngine;

public class ChallengeItemClash : MonoBehaviour
{
	public UISprite bgSprite;
	public UILabel nameLabel;
	public UILabel damageLabel;
	public UILabel costLabel;
	
	#region INITIALIZATION

	[ContextMenu("InitFind")]
	public void InitFind() {
		bgSprite 	= GetComponent<UISprite>();
		nameLabel	= transform.Find("Label Action Name").GetComponent<UILabel>();
		damageLabel = transform.Find("Label DMG").GetComponent<UILabel>();
		costLabel 	= transform.Find("Label ST").GetComponent<UILabel>();
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		nameLabel.registerToUtilLocalizer(false);
		damageLabel.registerToUtilLocalizer(false);
		costLabel.registerToUtilLocalizer(false);
	}
	#endregion
	
	public void setSkill(BaseChallengeSimulator.VSData vsData, BaseSystemConfig.ChallengeCategories category)
	{
		UtilColor msgCol = UtilColor.GetInstance();
        string type = vsData.turnActType;
		// The position in ATYPE_CODE picks the tint: 0 aggressive, 1 defensive, 2 trick. Any other
		// index leaves the sprite's current color unchanged.
		int atypeIdx = UtilGeneral.GetArrayIndex(BaseChallengeSimulator.ATYPE_CODE, type);
		switch(atypeIdx){
		case 0: bgSprite.color = msgCol.colorATypeAggresive; break;
		case 1: bgSprite.color = msgCol.colorATypeDefensive;break;
		case 2: bgSprite.color = msgCol.colorATypeTrick;break;
		}
		nameLabel.text = Localization.Get("0401 Type - Action " + category.actions[type].actCode);
		costLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Reduce"),
                                       UtilTextFormat.FormatNumber(vsData.turnCostStamina[type]));

		int baseDmg = vsData.baseDamage[type];
		int curDmg = vsData.currentDamage[type];
		damageLabel.text = UtilTextFormat.FormatNumber(curDmg);
		
		// Current damage compared to base picks the color: equal is normal, higher is increased,
		// lower is decreased.
		if(curDmg == baseDmg) damageLabel.color = msgCol.colorDamageNormal;
		else if(curDmg > baseDmg) damageLabel.color = msgCol.colorDamageIncreased;
		else damageLabel.color = msgCol.colorDamageDecreased;
	}
}
