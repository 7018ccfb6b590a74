/*
 * Displays one challenge action row: an optional stat pair, an optional stamina cost, the
 * localized action name, and the current damage colored against the base damage. setAction stores
 * the action key, the simulator data and the category. refresh then reads every value by that key,
 * so setAction must run before refresh. statEnabled and costEnabled decide whether the status and
 * cost labels are looked up and filled.
 */
using UnityEngine;

public class ChallengeItemAction : MonoBehaviour
{
	public bool statEnabled;
	public bool costEnabled;
	
	public UILabel statusLabel;
	public UILabel costLabel;
	public UILabel damageLabel;
	public UILabel nameLabel;

	string actType;
	BaseChallengeSimulator.VSData vsData;
	BaseSystemConfig.ChallengeCategories confCategory;

	#region INITIALIZATION

	/// <summary>
	/// Editor context-menu helper that wires labels by child name; the status and cost labels are
	/// only looked up when their flags are on.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind() {
		if(statEnabled) statusLabel 	= transform.Find("Label Status Combo").GetComponent<UILabel>();
		if(costEnabled) costLabel 		= transform.Find("Label ST").GetComponent<UILabel>();
		damageLabel 	= transform.Find("Label DMG").GetComponent<UILabel>();
		nameLabel 		= transform.Find("Label Action Name").GetComponent<UILabel>();
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		if(statEnabled) statusLabel.registerToUtilLocalizer(false);
		if(costEnabled) costLabel.registerToUtilLocalizer(false);
		damageLabel.registerToUtilLocalizer(false);
		nameLabel.registerToUtilLocalizer(false);
	}
	#endregion

	public void setAction(string type, BaseChallengeSimulator.VSData data, BaseSystemConfig.ChallengeCategories category)
	{
		actType = type;
		vsData = data;
		confCategory = category;
	}

	public string getAction()
	{
		return actType;
	}

	public void refresh()
	{
		UtilColor msgCol = UtilColor.GetInstance();
		if(statEnabled){
			// The action's stats array needs at least two entries; the first and second fill the
			// format placeholders.
			string[] stats = confCategory.actions[actType].stats;
			statusLabel.text = string.Format(Localization.Get("0401 Challenge - Stat"), stats[0], stats[1]);
		}
		if(costEnabled){
			costLabel.text = string.Format(Localization.Get("0401 Challenge - Stamina Reduce"),
                                           UtilTextFormat.FormatNumber(vsData.turnCostStamina[actType]));
		}
		nameLabel.text = Localization.Get("0401 Type - Action " + confCategory.actions[actType].actCode);
		
		int baseDmg = vsData.baseDamage[actType];
		int curDmg = vsData.currentDamage[actType];
		damageLabel.text = UtilTextFormat.FormatNumber(curDmg);
		
		// Example: base 100 and current 120 gives the increased color, current 80 the decreased
		// color, and equal values the normal color.
		if(curDmg == baseDmg) damageLabel.color = msgCol.colorDamageNormal;
		else if(curDmg > baseDmg) damageLabel.color = msgCol.colorDamageIncreased;
		else damageLabel.color = msgCol.colorDamageDecreased;
	}
}
