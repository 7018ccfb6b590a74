// J16 premium shop and purchases: a paid purchase checked by the server and rewarded, the billing
// stand-in's unpaid answer and the server's refusals, and the cash trade-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class PremiumTests : LoggedInTest {
    private static UserSelf user { get { return UserSelf.GetInstance(); } }

    /// <summary>The rewards popup and the item blocks it lists, as blank prefabs.</summary>
    private static void RewardsPopup() {
        Blank.Prefab<GoodsDetailMedium>("00 Prefab/Item/Block Item Consumables", 1);
        Blank.Prefab<SkillCardDetailMedium>("00 Prefab/Item/Block Item Card Medium", 1);
        Blank.Prefab<EquipmentDetailMedium>("00 Prefab/Item/Block Item Equip Medium", 1);
        Blank.Prefab<Transform>("00 Prefab/Vfx_Particles/Vfx_popupreward_particle");
        BasePopupRewards rewards = Blank.Prefab<PopupRewardGeneral>("00 Prefab/Popups/Popup Rewards General", 1).popupRewards;
        // Each of the four currency arrays gets four blank entries of its own. That is enough
        // slots for the gold, cash and tokens the paid purchase below rewards.
        rewards.currencyRewards = Blank.Children<Transform>(rewards, 4).Select(t => t.gameObject).ToArray();
        rewards.iconCurrency = Blank.Children<UISprite>(rewards, 4);
        rewards.labelCurrency = Blank.Children<UILabel>(rewards, 4);
        rewards.labelValue = Blank.Children<UILabel>(rewards, 4);
    }

    [Fact]
    public void PaidPurchaseIsCheckedByTheServerThenRewardedAndConsumed() {
        RewardsPopup();
        int gold = user.gold, cash = user.cash, tokens = user.getTokenAmount("TOK0001");
        bool completed = false;
        // TestPaid makes the purchase come back paid. It is reset in finally so a failing wait
        // cannot leave later purchases paid.
        AndroidInAppPurchaseManager.TestPaid = true;
        try {
            IAPController.Instance.doPurchase("gold_pack_01", () => completed = true, null);
            RunUntil(() => Object.FindObjectOfType<PopupRewardGeneral>() != null);
        } finally {
            AndroidInAppPurchaseManager.TestPaid = false;
        }
        // The server-checked purchase must add exactly +100 gold, +2000 cash and 2 tokens. It must
        // also add two equipment items and two cards, and record the starter pack as bought.
        Assert.Equal(gold + 100, user.gold);
        Assert.Equal(cash + 2000, user.cash);
        Assert.Equal(tokens + 2, user.getTokenAmount("TOK0001"));
        Assert.Contains(user.userEquipments["shirt"], e => e.uidx == "EIAP1");
        Assert.Contains(user.userEquipments["shorts"], e => e.uidx == "EIAP2");
        Assert.Equal(2, user.userCards.Count(c => c.uidx == "CIAP1" || c.uidx == "CIAP2"));
        Assert.True(user.hasPurchased("starter_pack"));
        // The store consumes the purchase after the reward is given, so frames run until the SKU
        // leaves the inventory.
        RunUntil(() => !AndroidInAppPurchaseManager.Client.Inventory.Purchases.Any(p => p.SKU == "gold_pack_01"));

        // The completion callback waits for the rewards popup's OK button, not for the reward
        // itself.
        Assert.False(completed);
        UICamera.Click(Object.FindObjectOfType<PopupRewardGeneral>().btnOk.gameObject);
        Assert.True(completed);
    }

    [Fact]
    public void UnpaidOrRefusedPurchaseGivesNothing() {
        int gold = user.gold;
        bool completed = false;
        // Without TestPaid the purchase comes back unpaid. Completion still runs, but no
        // transaction reaches the server and no pending purchase is kept.
        IAPController.Instance.doPurchase("gold_pack_01", () => completed = true, null);
        RunUntil(() => completed);
        Assert.Equal(0, Answered("premium.dotransactioniap"));
        Assert.Null(UserPersistence.GetInstance().dataIAP.pendingPurchase);

        // The server's refusal drops the pending purchase; only #8003 consumes it on the store.
        AndroidInAppPurchaseManager.TestPaid = true;
        try {
            // Two refusals in turn, #8001 for gold_pack_02 and #8003 for gold_pack_01. Each must
            // still complete, drop the pending purchase and add no gold.
            foreach (string[] refusal in new[] { new[] { "#8001", "gold_pack_02" }, new[] { "#8003", "gold_pack_01" } }) {
                ReplyFiles.Action("premium.dotransactioniap", refusal[0]);
                completed = false;
                IAPController.Instance.doPurchase(refusal[1], () => completed = true, null);
                RunUntil(() => completed);
                Assert.Null(UserPersistence.GetInstance().dataIAP.pendingPurchase);
                Assert.Equal(gold, user.gold);
            }
            // Both refusals reached the server, yet only gold_pack_01 is consumed on the store;
            // gold_pack_02 stays owned.
            Assert.Equal(2, Answered("premium.dotransactioniap"));
            RunUntil(() => !AndroidInAppPurchaseManager.Client.Inventory.Purchases.Any(p => p.SKU == "gold_pack_01"));
            Assert.Contains(AndroidInAppPurchaseManager.Client.Inventory.Purchases, p => p.SKU == "gold_pack_02");
        } finally {
            AndroidInAppPurchaseManager.TestPaid = false;
            // gold_pack_02 is consumed by hand, and a frame is run, so the purchase is not left
            // owned in the store inventory.
            AndroidInAppPurchaseManager.Client.Consume("gold_pack_02");
            EngineHost.RunFrame();
        }
    }
}
