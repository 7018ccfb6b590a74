/*
 * Shows one mail row, with its date, title and an unread icon. The data comes from setData, and
 * refresh redraws it, including when a pooled row is enabled again. Custom mails show their own
 * title. Other mails look up a localized title from their content key and fill it from the mail's
 * localization values.
 */
using UnityEngine;

public class MailPopupItemMail : MonoBehaviour {
	
	public UILabel labelDate;
	public UILabel labelTitle;
	public GameObject iconNotif;

	private BaseMail mailData;

	void OnEnable() {
		refresh();
	}

	public void setData(BaseMail mail) {
		mailData = mail;
	}

	public BaseMail getData() {
		return mailData;
	}

	public void refresh() {
		if(mailData == null) {
			return;
		}

		iconNotif.SetActive(!mailData.read);
		labelDate.text = UtilTime.GetFormattedLocalTime(mailData.timestamp, UtilTime.TimeFormat.FULL);
		labelTitle.text = mailData.custom
			? mailData.title
			: UtilGeneral.GetParsedValue(Localization.Get("MailTitle " + mailData.content), mailData.getLocalization());
	}

}
