/*
 * Injury version of the recovery-details popup: it shows the injury icon, the localized type and
 * state, the time left until recovery, the cost and the current gold. Unlike the base setInfo, the
 * buy button depends only on forceDisable, even at zero cost, and the icon, question mark and info
 * text are left unchanged.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PopupRecoveryDetailsInjury : PopupRecoveryDetails
{
	public UITextureSwitcher textureInjuryType;
	public UILabel labelInjuryInfo;
	
	public void setInfo(BaseUser.UserInjury injuryInfo, int cost, bool forceDisable)
	{
		int injuryType = injuryInfo.type;
		int injuryState = injuryInfo.state;
		// Seconds remaining until the stored recovery timestamp; e.g. recovery 10000 and now 6400
		// gives 3600, shown as hours, minutes and seconds.
		int recoveryLeft = injuryInfo.recovery - UtilTime.GetCurrentTimestamp();
		
		string strInjuryType = Localization.Get(string.Format("0000 Injury Type {0}", injuryType));
		string strInjuryState = Localization.Get(string.Format("0000 Injury State {0}", injuryState));
		string recoveryTime = UtilTime.GetFormattedTimeLeft(recoveryLeft, UtilTime.TimeFormat.HOURMINUTESECONDS);
		
		textureInjuryType.loadTexture(UtilGeneral.GetInjuryIconName(injuryInfo.type));
		labelInjuryInfo.text = string.Format(Localization.Get("0000 Injury Info"),
                    strInjuryType, strInjuryState);
		
		labelAmount.text = string.Format(Localization.Get("0201 Popup Refill Injury - Confirmation Info"), recoveryTime);
		labelCost.text = (cost > 0) ? UtilTextFormat.FormatNumber(cost) : Localization.Get("0000 General - None");
		labelCurrent.text = UtilTextFormat.FormatNumber(UserSelf.GetInstance().gold);
		btnBuy.isEnabled = !forceDisable;
	}
}
