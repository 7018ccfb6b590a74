/*
 * Fills the About page with a fixed version string and a colored contact line, and wires the
 * terms, privacy and contact controls to open their links.
 */
using UnityEngine;

public class PopupOptionsMenuAbout : MonoBehaviour {

	public UILabel labelContact;
	public UILabel labelVersion;
	
	public UIButton btnTermsService;
	public UIButton btnPrivacyPolicy;

	// Use this for initialization
	void Start () {
		labelVersion.text = string.Format(Localization.Get("0000 Version - Info"), "v1.0.29");

		UtilColor utilColor = UtilColor.GetInstance();
		// UtilColor's color codes wrap the email so it stands out, then the default color is
		// restored.
		string emailText = utilColor.colorEmail + "support@gamestudio.example" + utilColor.colorDefault;
		// The localized contact text gets the colored email as its argument, with the contact
		// color applied before it.
		string hyperlinkText = utilColor.colorContact + string.Format(Localization.Get("0102 Options - Contact Us"), utilColor.colorDefault + emailText);
		labelContact.text = hyperlinkText;

		EventDelegate.Set (btnTermsService.onClick, delegate {
			Application.OpenURL("https://fantasista-main.gamestudio.example/about/terms_services.php");
		});
		
		EventDelegate.Set (btnPrivacyPolicy.onClick, delegate {
			Application.OpenURL("https://fantasista-main.gamestudio.example/about/privacy_policy.php");
		});
		
		// Clicks on the contact label are caught through its UIEventTrigger and open the mail
		// client.
		EventDelegate.Set(labelContact.GetComponent<UIEventTrigger>().onClick, delegate {
			Application.OpenURL("mailto:support@gamestudio.example");
		});
	}
}
