/*
 * Takes a transfer code typed by the player and asks the login handler whether it matches an
 * account. Guests also send device data built from the auth id and a push token. On success it
 * opens the confirm popup with the found character, code and GUID, then closes itself. On error
 * "#5001" it tries again, and on any other error it shows a warning.
 */
using UnityEngine;

public class PopupInputTransferCode : MonoBehaviour
{
	public UIInput inputCode;
	public UILabel labelEmail;
	public UIButton btnLoad;
	public UIButton btnClose;
	
	private string transferCode;
	private string newGuid;
	
	void Awake ()
	{
		labelEmail.text = "support@gamestudio.example";
		EventDelegate.Set (btnLoad.onClick, restoreAccount);
		EventDelegate.Set (btnClose.onClick, close);
	}
	
	private void close () {
		Destroy (gameObject);
	}
	
	private void restoreAccount() {
		// Empty input is ignored and no request is sent.
		if (string.IsNullOrEmpty(inputCode.value)) {
			return;
		}
		
		transferCode = inputCode.value;
		// Each attempt, including a retry, creates a new GUID, and the same GUID is passed on to
		// the confirm popup.
		newGuid = UtilGeneral.GetGUID();
		
		//if guest, need to use new method to avoid userdata being empty, because we haven't update guest to facebook
		if(UserPersistence.GetDeviceInstance().guest) {
			PlatformManager platform = PlatformManager.GetInstance();
			// The stored push token is preferred; the platform device token is used when none is
			// stored.
			string push_token = string.IsNullOrEmpty(UserPersistence.GetDeviceInstance().pushToken) ? platform.deviceToken : UserPersistence.GetDeviceInstance().pushToken;
			UserAccount.DeviceData device_data = UtilGeneral.HelperGetDeviceData(platform.authId, push_token, false);
		
			LoginRequestHandler.LoginCheckTransferCodeFromAnotherPlatform(transferCode, newGuid, device_data, onCheckTransferCodeComplete);
		}
		else {
			LoginRequestHandler.LoginCheckTransferCodeFromAnotherPlatform(transferCode, newGuid, onCheckTransferCodeComplete);
		}
	}
	
	private void onCheckTransferCodeComplete(string type, Newtonsoft.Json.Linq.JObject data, string error) {
		switch(error) {
		case "#0":
			PopupConfirmLoadExistingAccount popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/PopUp Load Existing Bind Account").GetComponent<PopupConfirmLoadExistingAccount>();
			// The confirm popup gets the same code and GUID used in this check, so its restore
			// request matches it.
			popup.setCharacterDataFromLoginScreen(data["userchardata"].ToObject<BaseUserAccount>(), transferCode, newGuid);
			close();
			break;
		case "#5001":
			// Retries the whole request, which also creates a new GUID.
			restoreAccount();
			break;
		default:
			GeneralPopup.ShowErrorLocalize ("0000 Confirmation - Title Warning", "0102 Restore Code - Info Not Valid", "0000 Confirmation - OK");
			break;
		}
	}
}
