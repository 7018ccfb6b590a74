/*
 * Result popup for an injury recovery: it loads the injury icon and reuses the inherited amount
 * label to show the localized injury type and state instead of a number.
 */
using UnityEngine;

public class PopupRecoveryResultInjury : PopupRecoveryResult
{
	public UITextureSwitcher textureInjuryType;
	
	public void setInfo(BaseUser.UserInjury injuryInfo)
	{
		int injuryType = injuryInfo.type;
		int injuryState = injuryInfo.state;
		
		string strInjuryType = Localization.Get(string.Format("0000 Injury Type {0}", injuryType));
		string strInjuryState = Localization.Get(string.Format("0000 Injury State {0}", injuryState));

		textureInjuryType.loadTexture(UtilGeneral.GetInjuryIconName(injuryInfo.type));
		labelAmount.text = string.Format(Localization.Get("0000 Injury Info"),	strInjuryType, strInjuryState);
	}
}
