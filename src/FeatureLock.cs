/*
 * Switches a feature entry between locked and active visuals. initialize runs once, maps the
 * feature ID to a code, and asks UserSelf whether that feature is locked. IDs with no mapping
 * leave the visuals unchanged. forceLock sets the state directly. updateLock applies the state,
 * checking each optional reference for null first.
 */
using UnityEngine;

public class FeatureLock : MonoBehaviour
{
	public GameObject blockLocked;
	public GameObject blockActive;
	public UIButton buttonActive;
	public UILabel infoLabel;
	
	public ConstFeature.FeatureID featureID;
	
	[HideInInspector]
	public bool isLocked;
	
	/// <summary>
	/// Stays empty when only forceLock is used, which keeps the requirement text from showing.
	/// </summary>
	private string featureCode;
	private bool initialized;
	
	void Awake()
	{
		initialize();
	}
	
	public void initialize()
	{
		// The flag is set before the mapping, so a later call after an unmapped ID also returns
		// without doing anything.
		if(initialized == false)
		{
			initialized = true;
			
			string code = string.Empty;
			
			switch(featureID)
			{
			case ConstFeature.FeatureID.CARD:
				code = "card";
				break;
			case ConstFeature.FeatureID.CARD_LEVELUP:
				code = "card_levelup";
				break;
			case ConstFeature.FeatureID.CARD_EVOLVE:
				code = "card_evolve";
				break;
			case ConstFeature.FeatureID.CLUB:
				code = "club";
				break;
			case ConstFeature.FeatureID.EQUIPMENTS:
				code = "equipments";
				break;
			case ConstFeature.FeatureID.EQUIPMENTS_FUSE:
				code = "equipment_fuse";
				break;
			case ConstFeature.FeatureID.CONSUMABLES:
				code = "consumables";
				break;
			case ConstFeature.FeatureID.CHALLENGE:
				code = "challenge";
				break;
			case ConstFeature.FeatureID.COMPETITION:
				code = "competition";
				break;
			case ConstFeature.FeatureID.SIDEJOBS:
				code = "sidejobs";
				break;
			case ConstFeature.FeatureID.SHOPEQUIPMENTS:
				code = "shop_equipments";
				break;
			case ConstFeature.FeatureID.QUEST_CHANGECITY:
				code = "quest_changecity";
				break;
			case ConstFeature.FeatureID.FRIENDLY:
				code = "friendly";
				break;
			default:
				return;
			}
			
			setLock(code);
		}
	}
	
	public void forceLock(bool lockState)
	{
		isLocked = lockState;
		updateLock();
	}
	
	public void setLock(string code)
	{
		featureCode = code;
		isLocked = UserSelf.GetInstance().isFeatureLocked(featureCode);
		updateLock();
	}
	
	private void updateLock()
	{
		if(isLocked)
		{
			if(blockLocked != null)
			{
				blockLocked.SetActive(true);
			}
			if(blockActive != null)
			{
				blockActive.SetActive(false);
			}
			if(buttonActive != null)
			{
				buttonActive.isEnabled = false;
				UIButtonMulti multi = buttonActive.GetComponent<UIButtonMulti>();
				if(multi != null)
				{
					multi.UpdateColor(false, true);
				}
			}
			
			if(infoLabel != null && string.IsNullOrEmpty(featureCode) == false)
			{
				// The first value fills the first placeholder, and the second is shown only when
				// above 1. For example, {10, 1} uses the single-value format.
				int[] reqConfigs = SystemConfig.GetInstance().config.confLockedFeature[featureCode];
				
				string showString = string.Empty;
				if(reqConfigs[1] > 1)
				{
					showString = string.Format(Localization.Get("0000 General - Level Gen"), UtilTextFormat.FormatNumber(reqConfigs[0]), UtilTextFormat.FormatNumber(reqConfigs[1]));
				}
				else
				{
					showString = string.Format(Localization.Get("0000 General - Level"), UtilTextFormat.FormatNumber(reqConfigs[0]));
				}
				
				infoLabel.text = showString;
			}
		}
		else
		{
			if(blockLocked != null)
			{
				blockLocked.SetActive(false);
			}
			if(blockActive != null)
			{
				blockActive.SetActive(true);
			}
			if(buttonActive != null)
			{
				buttonActive.isEnabled = true;
				UIButtonMulti multi = buttonActive.GetComponent<UIButtonMulti>();
				if(multi != null)
				{
					multi.UpdateColor(true, true);
				}
			}
			if(infoLabel != null)
			{
				// The requirement text is cleared when unlocked.
				infoLabel.text = string.Empty;
			}
		}
	}
}
