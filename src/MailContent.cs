/*
 * Fills a mail detail view from one mail record, then resizes its container to fit the body text
 * and re-aligns the scroll view.
 */
using UnityEngine;

public class MailContent : MonoBehaviour
{
	public UIScrollView scrollView;

	public UIWidget container;

	public UITextureSwitcher imageSender;

	public UILabel labelDate;

	public UILabel labelSender;

	public UILabel labelTitle;

	public UILabel labelContent;

	public void AdjustContents(BaseMail mailData)
	{
		imageSender.loadTexture(string.Format("sender_{0}", mailData.senderID));
		labelDate.text = UtilTime.GetFormattedLocalTime(mailData.timestamp, UtilTime.TimeFormat.FULL);
		labelSender.text = Localization.Get("0000 Mail - Sender Code") + Localization.Get(string.Format("0000 Mail - Sender {0}", mailData.senderID));
		// Non-custom mail stores a key suffix in content, and the localized title and body are
		// filled with getLocalization's values; custom mail shows its title and content as stored.
		if (!mailData.custom)
		{
			labelTitle.text = Localization.Get("0000 Mail - Title Code") + UtilGeneral.GetParsedValue(Localization.Get(string.Format("MailTitle {0}", mailData.content)), mailData.getLocalization());
			labelContent.text = UtilGeneral.GetParsedValue(Localization.Get(string.Format("MailContent {0}", mailData.content)), mailData.getLocalization());
		}
		else
		{
			labelTitle.text = Localization.Get("0000 Mail - Title Code") + mailData.title;
			labelContent.text = mailData.content;
		}
		// The label's y is subtracted, so a label 300 high at y -40 gives a container 340 high.
		container.height = labelContent.height - (int)labelContent.transform.localPosition.y;
		scrollView.ResetPosition();
	}
}
