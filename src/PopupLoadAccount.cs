/*
 * Shows a loaded account's name, level, generation, fame and avatar. Closing the popup hides it,
 * shows a restore-success relogin popup and destroys it.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class PopupLoadAccount : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelFame;
	public UILabel labelGenLvl;
	public AvatarItem avatar;

	public void setCharacterData (BaseUserAccount existData) {
		labelName.text = existData.getFullName();
		labelGenLvl.text = string.Format(Localization.Get("0000 General - Level Gen"), existData.level, existData.generation);
		labelFame.text = UtilTextFormat.FormatNumber(existData.reputation);
		avatar.setAvatar(existData.avatar);
		avatar.refresh();
	}

	public void close() {
		gameObject.SetActive(false);
		// The relogin prompt is shown on every close, before the popup is destroyed.
		MainLoader.ShowReloginPopup(Localization.Get("0000 Confirmation - Title Success"), Localization.Get("0102 Restore Data - Info Success"));
		Destroy(gameObject);
	}
}
