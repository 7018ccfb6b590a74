/*
 * Two-page popup for creating an account transfer code. It registers both pages with the base
 * class, starts on the confirmation page showing the player's full name, and calls the profile
 * handler when Generate is pressed. The reply switches to the result page, shows the code and
 * relabels the close button to Done.
 */
using UnityEngine;

public class PopupGenerateTransferCode : BaseMultiPopupControl
{
	public GameObject menuConfirmation;
	public GameObject menuResultCode;
	public UIButton btnClose;
	public UIButton btnGenerateCode;
	
	public UILabel labelNameContent;
	public UILabel labelCode;
	
	void Awake ()
	{
		registerPopup (menuConfirmation);
		registerPopup (menuResultCode);
		// Set replaces any existing click handlers on these buttons.
		EventDelegate.Set (btnClose.onClick, close);
		EventDelegate.Set (btnGenerateCode.onClick, generateTransferCode);
		
		UserSelf self = UserSelf.GetInstance();
		labelNameContent.text = self.getFullName();
		showMenuConfirmation();
	}

	private void close () {
		Destroy (gameObject);
	}

	private void showMenuConfirmation() {
		show (menuConfirmation);
		btnClose.GetComponentInChildren <UILabel> ().text = Localization.Get ("0000 Confirmation - Close");
	}
	
	private void showMenuResultCode() {
		show (menuResultCode);
		btnClose.GetComponentInChildren <UILabel> ().text = Localization.Get ("0000 Confirmation - Done");
	}
	
	private void generateTransferCode() {
		ProfileRequestHandler.GenerateTransferCode(onGenerateTransferCodeComplete);
	}
	
	private void onGenerateTransferCodeComplete(string type, Newtonsoft.Json.Linq.JObject data) {
		showMenuResultCode();
		// The code is read from the reply's transfer_code field.
		labelCode.text = (string) data["transfer_code"];
	}
}
