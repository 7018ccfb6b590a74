// J25 mail: the inbox popup lists the user's mails newest first, reads one and deletes it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MailTests : GameTest {
    [Fact]
    public void InboxListsMailsNewestFirstAndReadsAndDeletesOne() {
        LogIn();
        MailGetter.Destroy(); // no list cached within the last five minutes: the popup asks the server
        MailPopup popup = Parts.Build<MailPopup>(false);
        popup.scrollView.gameObject.AddComponent<UIPanel>();
        MailPopupItemMail row = Parts.Build<MailPopupItemMail>(false);
        row.gameObject.AddComponent<UIToggle>();
        row.transform.parent = popup.itemContainer.transform;
        popup.pool = new List<GameObject> { row.gameObject };
        popup.gameObject.SetActive(true);
        RunUntil(() => popup.baseContent.activeSelf && ActionRequest.GetInstance().isRequestDataReady());
        // The popup's Start fills the rows again; their toggles start the frame after.
        EngineHost.RunFrame();
        EngineHost.RunFrame();

        List<MailPopupItemMail> rows = Shown(popup);
        Assert.Equal(new[] { "Friendly match reward", Localization.Get("MailTitle ClubWelcome"), "Welcome to the club" },
            rows.Select(r => r.labelTitle.text));
        Assert.True(rows.All(r => r.iconNotif.activeSelf));
        Assert.Equal(3, MailGetter.GetInstance().getUnreadMail());

        UICamera.Click(rows[0].gameObject);
        Assert.Equal("Your friendly match rewards are waiting in the gift box.", popup.mailContent.labelContent.text);
        Assert.False(rows[0].iconNotif.activeSelf);
        Assert.Equal(2, MailGetter.GetInstance().getUnreadMail());

        popup.deleteMail();
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        Assert.Equal(new[] { "MAIL0002", "MAIL0001" }, Shown(popup).Select(r => r.getData().collID));
        Assert.Equal(2, MailGetter.GetInstance().getUnreadMail());
    }

    private static List<MailPopupItemMail> Shown(MailPopup popup) {
        return popup.itemContainer.GetComponentsInChildren<MailPopupItemMail>().OrderBy(r => -r.transform.localPosition.y).ToList();
    }
}
