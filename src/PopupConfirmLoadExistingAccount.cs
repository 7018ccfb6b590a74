/*
 * Shows a found account's name, level, generation, fame and avatar, and restores that account onto
 * this device when confirmed. The caller must first call setCharacterDataFromLoginScreen, which
 * stores the transfer code and GUID that loadData sends. A successful restore saves the returned
 * user id and GUID and asks the player to log in again. Any other result shows an error popup that
 * includes the error code.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class PopupConfirmLoadExistingAccount : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelFame;
	public UILabel labelGenLvl;
	public AvatarItem avatar;

	private RestoreMode restoreMode;

	private string authId;
	private string newGuid;
	private string transferCode;

	/// <summary>
	/// Only one mode exists, and loadData acts only in this mode.
	/// </summary>
	public enum RestoreMode
	{
		FROM_LOGINSCREEN,
	}

	public void setCharacterDataFromLoginScreen(BaseUserAccount existData, string _transferCode, string _newGuid) {
		restoreMode = RestoreMode.FROM_LOGINSCREEN;
		transferCode = _transferCode;
		newGuid = _newGuid;
		// The code and GUID are stored before the display is filled, so loadData can use them.
		setCharacterData(existData);
	}

	private void setCharacterData (BaseUserAccount existData) {
		labelName.text = existData.getFullName();
		labelGenLvl.text = string.Format(Localization.Get("0000 General - Level Gen"), existData.level, existData.generation);
		labelFame.text = UtilTextFormat.FormatNumber(existData.reputation);
		avatar.setAvatar(existData.avatar);
		avatar.refresh();
	}

	public void loadData ()
	{
		if (restoreMode == RestoreMode.FROM_LOGINSCREEN) {

			//is guest after this call changes to not guest
			if(UserPersistence.GetDeviceInstance().guest) {
				UserPersistence.GetDeviceInstance().setAuthId(PlatformManager.GetInstance().authId);
				UserPersistence.GetDeviceInstance().setGuest(false);
			}

			LoginRequestHandler.LoginRestoreDataFromAnotherPlatform(transferCode, newGuid, onLoadDataFromLoginScreenComplete);
		}
	}

	public void close() {
		Destroy(gameObject);
	}
	
	private void onLoadDataFromOptionsComplete(string type, JObject retData)
	{
		JToken errorToken = null;
		// Error "#5001" sends the restore request again; any other reply is read as a success with
		// existuserid and newguid.
		if (retData.TryGetValue("error", out errorToken) && errorToken != null && errorToken.ToString().Equals("#5001")) {
			loadData();
			return;
		}
		
		onRestoreAccountSuccess((string)retData["existuserid"] , (string)retData["newguid"]);
	}

	private void onLoadDataFromLoginScreenComplete(string type , JObject retData, string error)
	{
		switch (error) {
		// "#0" is success. The new ids are read from the nested useraccount object.
		case "#0":
			onRestoreAccountSuccess((string)retData["useraccount"]["user_id"] , (string)retData["useraccount"]["guid"]);
			break;
		default:
			// Any other code ends in a relogin popup that shows the code.
			MainLoader.ShowReloginPopup (Localization.Get ("0000 Error - Title"), string.Format(Localization.Get("0000 Error - Info"), error));
			break;
		}
	}
	
	private void onRestoreAccountSuccess(string userId, string guid) {
		// The ids are saved before the relogin popup appears, so logging in again uses the
		// restored account.
		UserPersistence.SetUserIDAndGUID(userId, guid);
		MainLoader.ShowReloginPopup(Localization.Get("0000 Confirmation - Title Success"), Localization.Get("0102 Restore Data - Info Success"));
		close();
	}
}
