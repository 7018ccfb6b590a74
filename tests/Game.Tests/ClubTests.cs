// J17 contract and J18 club: offers listed and one signed (and refused, #7011), salary negotiation
// rules, the club hub with its fixtures, another club's data and the shirt number.
using System.Linq;
using UnityEngine;
using Xunit;

public class ClubTests : LoggedInTest {
    /// <summary>
    /// Read on each access, so each assertion sees the user singleton as the replies left it.
    /// </summary>
    private static UserSelf user { get { return UserSelf.GetInstance(); } }

    /// <summary>The offer list as the contract screen shows it, run until the server's offers are listed.</summary>
    private static ContractMenuOffer ShowOffers() {
        // The offer block gets a UIToggle because Sign selects an offer by setting that toggle's
        // value.
        Blank.Prefab<ContractOfferBase>("00 Prefab/Block Content/Block Contract Offer", 1).gameObject.AddComponent<UIToggle>();
        Blank.Prefab<GeneralPopupConfirmation>("00 Prefab/Popups/Popup Confirmation");
        Blank.Prefab<ContractPopupResult>("00 Prefab/Popups/Popup Contract Summary", 1);
        ContractMenuOffer menu = Blank.Of<ContractMenuOffer>(2);
        menu.screen.footer = Blank.Footer();
        menu.gameObject.SetActive(true);
        // The server lists three offers; the third has an empty club ID.
        RunUntil(() => menu.contractContainer.GetComponentsInChildren<ContractOfferBase>().Length == 3);
        return menu;
    }

    /// <summary>Selects the offer's block, opens it and confirms signing.</summary>
    private static void Sign(ContractMenuOffer menu, int index) {
        ContractOfferBase[] blocks = menu.contractContainer.GetComponentsInChildren<ContractOfferBase>();
        EngineHost.RunFrame(); // the blocks' toggles start
        // Selecting through the toggle and then asking the menu for its selected offer makes the
        // offer signed the one the menu resolves, not the block picked directly.
        blocks[index].GetComponent<UIToggle>().value = true;
        menu.screen.menuContract.setOffer(menu.getSelectedOffer());
        // Signing opens a confirmation popup; the request goes ahead only after its accept button
        // is clicked.
        menu.screen.doSignContractNewClub();
        UICamera.Click(Object.FindObjectOfType<GeneralPopupConfirmation>().accept2Button.gameObject);
    }

    [Fact]
    public void ContractOffersAreListedAndOneIsSigned() {
        ContractMenuOffer menu = ShowOffers();
        Assert.Equal(new[] { "PRO0001", "PRO0002", "" },
            menu.contractContainer.GetComponentsInChildren<ContractOfferBase>().Select(b => b.getOffer().clubID));
        Sign(menu, 0);
        Assert.Equal("PRO0001", menu.getSelectedOffer().clubID);
        // The summary popup appears once the sign reply arrives, so the contract, club cache and
        // popup label can be checked right after.
        RunUntil(() => Object.FindObjectOfType<ContractPopupResult>() != null);

        Assert.Equal("PRO0001", user.contract.clubID);
        Assert.Equal(1200, user.contract.salary);
        Assert.Equal(4500, ClubDataGetter.GetInstance().getClubDataById("PRO0001").reputation);
        Assert.Equal("Capital United", Object.FindObjectOfType<ContractPopupResult>().clubNamelabel.text);
    }

    [Fact]
    public void ContractRefusedForTheTransferFeeKeepsTheOldOne() {
        // The sign action is answered with error #7011, so the contract must stay with the old
        // club AMT0001.
        ReplyFiles.Action("club.dosigncontractnewclub", "#7011");
        ContractMenuOffer menu = ShowOffers();
        Sign(menu, 1);
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get("1401 Error - Contract Failed"), Scenes.Loader.infoLabel.text);
        Assert.Equal("AMT0001", user.contract.clubID);
    }

    [Fact]
    public void NegotiationRaisesTheSalaryAndWearsPatienceUntilItFails() {
        ContractAction action = ContractAction.GetInstance();
        // Both calls are refused with #1002 and change nothing, unlike the new club PRO0002 below.
        Assert.Equal("#1002", (string)action.doNegotiateSalary("AMT0002", 900)["error"]);
        Assert.Equal("#1002", (string)action.doNegotiateSalary("PRO0003", 4800)["error"]);

        // A new club starts at the offered salary and full patience; a raise is 3-10 %, a patience drop 10-30.
        Assert.Equal("#0", (string)action.doNegotiateSalary("PRO0002", 5100)["error"]);
        BaseUserSelf.UserNegotiation fresh = user.getNegotiation("PRO0002");
        Assert.Equal(5100, fresh.basic);
        // 3 % of 5100 is 153 and 10 % is 510, so the raised salary lies between 5253 and 5610.
        Assert.InRange(fresh.current, 5100 + 153, 5100 + 510);
        // Full patience of 100 less a drop of 10 to 30 gives 70 to 90.
        Assert.InRange(fresh.patience, 70, 90);

        // An open negotiation goes on from its own figures, whatever salary is offered.
        Assert.Equal("#0", (string)action.doNegotiateSalary("PRO0001", 1)["error"]);
        BaseUserSelf.UserNegotiation open = user.getNegotiation("PRO0001");
        // The open negotiation's current salary of 5564 rises by 3 % (166.92, rounded to 167) to
        // 10 % (556.4, 557); the salary of 1 passed in is ignored.
        Assert.InRange(open.current, 5564 + 167, 5564 + 557);
        // Patience 50 to 70 means a drop of 10 to 30 from the negotiation's own 80.
        Assert.InRange(open.patience, 50, 70);

        // With patience 5, any drop of 10 or more brings it to 0 rather than below, and the
        // negotiation turns to failed.
        open.patience = 5;
        Assert.Equal("#0", (string)action.doNegotiateSalary("PRO0001", 1)["error"]);
        Assert.Equal(0, open.patience);
        Assert.Equal("failed", open.status);
        // A failed negotiation is refused with #1002.
        Assert.Equal("#1002", (string)action.doNegotiateSalary("PRO0001", 1)["error"]);
        // Three negotiation requests reach the queue, as many as the calls answered #0.
        RunUntilQueued("club.donegotiatesalary", 3);
    }

    [Fact]
    public void ClubHubFixturesOtherClubsAndShirtNumberAreLoadedAndSent() {
        bool synced = false;
        // The callback sets the flag, so the test waits for the club hub data to be fully synced.
        ClubHubGetter.GetInstance().updateClubData(() => synced = true, true);
        RunUntil(() => synced);
        Assert.Equal("Riverside FC", user.clubData.name);
        Assert.Equal("Harbour Town", ClubDataGetter.GetInstance().getClubDataById("AMT0004").name);
        Assert.True(ClubFixtureGetter.GetInstance().getFixtures().Count > 1);
        Assert.Equal("Northgate Athletic", ClubFixtureGetter.GetInstance().getClubName("AMT0002"));
        Assert.Equal("4-4-2", ClubHubGetter.GetInstance().getClubProbable().formation);

        BaseClubData other = null;
        // Another club's data arrives through the callback, and afterwards PRO0002 is in the club
        // cache too.
        ClubDataGetter.GetInstance().getClubDataPro("AMT0002", club => other = club);
        RunUntil(() => other != null);
        Assert.Equal("Northgate Athletic", other.name);
        Assert.NotNull(ClubDataGetter.GetInstance().getClubDataById("PRO0002"));

        ClubAction.GetInstance().setShirtNumberSelf(10, "LEO");
        RunUntilQueued("club.setshirtnumberself");
        // The shirt number is written both to the user's club details and to the club's map keyed
        // by user ID.
        Assert.Equal(10, user.clubDetails.number);
        Assert.Equal(10, user.clubData.shirtNumbers[user.userID]);
    }

    [Fact]
    public void ABannedOrInjuredMemberLeavesTheProbableLineup() {
        bool synced = false;
        ClubHubGetter.GetInstance().updateClubData(() => synced = true, true);
        RunUntil(() => synced);
        BaseFormationProbable probable = ClubHubGetter.GetInstance().getClubProbable();
        string banned = probable.lineup[0], injured = probable.lineup[1];
        // A ban of 1 and an injury state equal to the config's banStateLineup are each enough to
        // drop a member from the lineup.
        user.clubData.memberData[banned].compCards.ban = 1;
        user.clubData.memberData[injured].injury.state = SystemConfig.GetInstance().config.confInjury.banStateLineup;
        probable.cleanData(user.clubData);
        // cleanData empties both slots to an empty string rather than removing them, so the lineup
        // keeps its positions.
        Assert.Equal(new[] { "", "" }, probable.lineup.Take(2));
    }
}
