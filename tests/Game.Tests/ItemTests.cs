// J11 equipment, J12 skill cards, J13 goods, J14 gift box, J15 equipment shop, and the rules of the
// equipment, skill card, goods and lottery actions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Logged in, with the server's log read (ServerLog): it names each request a batch carries.</summary>
public abstract class LoggedInTest : GameTest, IDisposable {
    /// <summary>
    /// Field initializers run before the base constructor, so the log is open before the login and
    /// counts its requests too.
    /// </summary>
    private readonly ServerLog log = new ServerLog();

    protected LoggedInTest() {
        LogIn();
    }

    /// <summary>Runs until the server has had <paramref name="count"/> queued actions of this type.</summary>
    protected void RunUntilQueued(string type, int count = 1) {
        // Waits for at least count, so it does not hang when more have arrived.
        RunUntil(() => log.Queued(type) >= count);
    }

    /// <summary>How many times the server has answered this request type.</summary>
    protected int Answered(string type) {
        return log.Asked(type);
    }

    /// <summary>Sends a request with a callback and runs until its reply is handled.</summary>
    protected static JObject Await(Action<ActionRequest.RequestCallback> send) {
        // reply is set only by the callback, so the wait ends when the reply is handled.
        JObject reply = null;
        send((type, data) => reply = data);
        RunUntil(() => reply != null);
        return reply;
    }

    /// <summary>
    /// Because this class lists IDisposable again, the interface call reaches this method and not
    /// the hidden base one. It closes the log before the base cleanup.
    /// </summary>
    public new void Dispose() {
        log.Dispose();
        base.Dispose();
    }
}

/// <summary>Objects as a scene or prefab holds them, blank.</summary>
public static class Blank {
    /// <summary>
    /// Made once and kept inactive; the Unity null check also remakes it if the engine reset
    /// destroyed it.
    /// </summary>
    private static GameObject holder;

    /// <summary>T on an inactive object (it wakes when activated), with a blank child for each public
    /// GameObject, Transform or engine widget field, and to <paramref name="depth"/> levels for each
    /// field of the game's own components (a field of a type already above it points there).</summary>
    public static T Of<T>(int depth = 0) where T : Component {
        // above holds the components on the path from the root down to the one being filled.
        return (T)Of(typeof(T), depth, new List<Component>());
    }

    private static Component Of(Type type, int depth, List<Component> above) {
        GameObject go = new GameObject(type.Name);
        go.SetActive(false);
        // Transform is reused because every object already has one.
        Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
        above.Add(component);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            // Fields that already hold a live object keep it.
            if (f.GetValue(component) is UnityEngine.Object set && set) continue;
            // The first component on the path whose type fits the field, if any.
            Component up = above.FirstOrDefault(c => f.FieldType.IsInstanceOfType(c));
            // Null arrays and lists become empty, so code that walks them finds nothing instead of
            // null.
            if (f.FieldType.IsArray && f.GetValue(component) == null) {
                f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            } else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(component) == null) {
                f.SetValue(component, Activator.CreateInstance(f.FieldType));
            } else if (up != null) {
                f.SetValue(component, up);
            } else if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform)) {
                GameObject child = new GameObject(f.Name);
                child.transform.parent = go.transform;
                f.SetValue(component, f.FieldType == typeof(GameObject) ? (object)child : child.transform);
            } else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract
                && (f.FieldType.Assembly == typeof(UILabel).Assembly || depth > 0)) {
                Component child = f.FieldType.Assembly == typeof(UILabel).Assembly
                    ? new GameObject(f.Name).AddComponent(f.FieldType) : Of(f.FieldType, depth - 1, above);
                child.transform.parent = go.transform;
                // The child itself is active but stays asleep until the inactive root is
                // activated.
                child.gameObject.SetActive(true);
                f.SetValue(component, child);
            }
        }
        // Removed on the way up, so only ancestors, never siblings, are offered to later fields.
        above.Remove(component);
        return component;
    }

    /// <summary>A blank screen footer, its action button as the scenes have it.</summary>
    public static GeneralFooter Footer() {
        // The footer's next object gets a button and an empty widget list, as the scenes wire it.
        GeneralFooter footer = Of<GeneralFooter>();
        footer.nextObject.AddComponent<UIButton>();
        footer.nextObject.AddComponent<UIButtonMulti>().buttonWidgets = new UIWidget[0];
        return footer;
    }

    /// <summary>n blank T under the component's object, for an array field (the game's own filled to
    /// <paramref name="depth"/> levels).</summary>
    public static T[] Children<T>(Component parent, int n, int depth = 0) where T : Component {
        // Plain transforms and engine widgets get a bare object; the game's components are built
        // by Of to the given depth.
        return Enumerable.Range(0, n).Select(i => {
            T child = typeof(T) == typeof(Transform) ? (T)(Component)new GameObject("Child" + i).transform
                : typeof(T).Assembly == typeof(UILabel).Assembly ? new GameObject(typeof(T).Name + i).AddComponent<T>() : Of<T>(depth);
            child.transform.parent = parent.transform;
            child.gameObject.SetActive(true);
            return child;
        }).ToArray();
    }

    /// <summary>A blank T as the prefab loaded from this path: active itself, so its copies wake, but
    /// kept under an inactive holder.</summary>
    public static T Prefab<T>(string path, int depth = 0) where T : Component {
        // Kept under the inactive holder, so the registered object does not start itself, while
        // the copies the game makes from it do.
        if (!holder) {
            holder = new GameObject("Prefabs");
            holder.SetActive(false);
        }
        T component = Of<T>(depth);
        component.transform.parent = holder.transform;
        component.gameObject.SetActive(true);
        Resources.Prefabs[path] = component.gameObject;
        return component;
    }
}

public class ItemTests : LoggedInTest {
    private static UserSelf user { get { return UserSelf.GetInstance(); } }

    private BaseUserSelf.UserEquipment Equipment(string uidx) {
        // Searches every equipment category; First throws when no item has that uidx.
        return user.userEquipments.Values.SelectMany(l => l).First(e => e.uidx == uidx);
    }

    private BaseUserSelf.UserCard Card(string uidx) {
        return user.userCards.First(c => c.uidx == uidx);
    }

    [Fact]
    public void EquipmentIsWornSoldRepairedAndFused() {
        EquipmentAction action = EquipmentAction.GetInstance();
        int cash = user.cash, gold = user.gold;
        // These actions answer synchronously with an error code and change the user at once, while
        // their requests are queued for the server.
        Assert.Equal("#0", (string)action.useEquipment("EQPA0001", "E2")["error"]);
        Assert.Equal("#0", (string)action.useEquipment("EQPD0001", "E5")["error"]);
        Assert.Equal("#0", (string)action.sellEquipments(new List<BaseUserSelf.UserEquipment> { Equipment("E4"), Equipment("E6") })["error"]);
        Assert.Equal("#0", (string)action.repairEquipment("EQPB0001", "E3")["error"]);
        // Waits until the queued requests have reached the server.
        RunUntilQueued("equipment.useequipment", 2);
        RunUntilQueued("equipment.sellequipments");
        RunUntilQueued("equipment.repairequipment");

        Assert.Equal("E2", user.equipments["shirt"].uidx);
        Assert.Equal("E5", user.equipments["shoes"].uidx);
        // Grade 1 sells for 30 % of the price: shoes 300, gloves 20; the repair is 8 points at 2 gold.
        Assert.Equal(cash + 90 + 6, user.cash);
        Assert.Equal(gold - 16, user.gold);
        // E3 went from 42 durability to 50 with the repair.
        Assert.Equal(50, Equipment("E3").durability);

        // C2 is the fused card and C3 and C4 are materials; the reply reports one slot used and
        // lists four cards.
        JObject fused = Await(done => EquipmentRequestHandler.FuseEquipment("EQPB0001", "E3", Card("C2"),
            new List<BaseUserSelf.UserCard> { Card("C3"), Card("C4") }, 0, done));
        Assert.True((bool)fused["success"]);
        Assert.Equal("E3", (string)fused["equipdata"]["uidx"]);
        Assert.Equal(1, (int)fused["equipdata"]["num_usedslot"]);
        Assert.Equal(4, fused["usercards"]["cards"].Count());
    }

    [Fact]
    public void EquipmentRulesRefuseAndPrice() {
        EquipmentAction action = EquipmentAction.GetInstance();
        // E9 is not owned, so wearing it is refused with #1002.
        Assert.Equal("#1002", (string)action.useEquipment("EQPA0001", "E9")["error"]);
        // An item above the user's level is refused too, and the shirt stays E1.
        Equipment("E2").equipLvl = user.level + 1;
        Assert.Equal("#1002", (string)action.useEquipment("EQPA0001", "E2")["error"]);
        Assert.Equal("E1", user.equipments["shirt"].uidx);
        // An empty sale is refused with #1001.
        Assert.Equal("#1001", (string)action.sellEquipments(new List<BaseUserSelf.UserEquipment>())["error"]);
        // One missing item refuses the whole sale: the items before it stay and no cash comes.
        int cash = user.cash;
        Assert.Equal("#1002", (string)action.sellEquipments(new List<BaseUserSelf.UserEquipment> { Equipment("E4"), new BaseUserSelf.UserEquipment { itemID = "EQPA0001", uidx = "E9" } })["error"]);
        Assert.Contains(user.userEquipments.Values.SelectMany(l => l), e => e.uidx == "E4");
        Assert.Equal(cash, user.cash);

        // 15 gold is less than the 16 the repair costs, so it is refused and nothing changes.
        user.gold = 15;
        Assert.Equal("#1002", (string)action.repairEquipment("EQPB0001", "E3")["error"]);
        Assert.Equal(42, Equipment("E3").durability);
        Assert.Equal(15, user.gold);

        // E1: grade 2, level 3, one slot used; the next slot costs 2*2*50 + 3*10 and has a 0.6 base chance,
        // and each material adds its rank's and level's chance.
        Assert.Equal(230, action.getFuseCost(Equipment("E1").numUsedSlot + 1, Equipment("E1").equipLvl, Equipment("E1").grade));
        Assert.Equal(0.6f + 0.07f + 0.12f, action.getFuseChance(Equipment("E1"), new List<BaseUserSelf.UserCard> { Card("C3"), Card("C4") }), 3);
        // The stats a given stat raises; a stat with no entry gives null.
        Assert.Equal(new List<string> { "sho", "phy" }, action.getIncStat("courage"));
        Assert.Null(action.getIncStat("loyalty"));
    }

    [Fact]
    public void SkillCardsAreUsedSoldAndLevelledUp() {
        SkillCardAction action = SkillCardAction.GetInstance();
        int cash = user.cash, gold = user.gold, maxQty = user.maxCardQty;
        Assert.Equal(1, (int)action.useSkillCard("CRD0001", "C2")["slot"]);
        // Both open slots busy: the oldest card leaves and the new one goes last.
        Assert.Equal(1, (int)action.useSkillCard("CRD0001", "C3")["slot"]);
        Assert.Equal(new[] { "C2", "C3" }, user.cardSlots.Take(2).Select(s => s.details.uidx));
        // Two cards sell for 100 and 50 cash; expanding adds 10 places for 20 gold.
        Assert.Equal("#0", (string)action.sellCards(new List<BaseUserSelf.UserCard> { Card("C4"), Card("C5") })["error"]);
        Assert.Equal("#0", (string)action.expandMaxCardQty()["error"]);
        RunUntilQueued("card.useskillcard", 2);
        RunUntilQueued("card.sellcards");
        RunUntilQueued("card.expandmaxcardqty");
        Assert.Equal(cash + 100 + 50, user.cash);
        Assert.Equal(maxQty + 10, user.maxCardQty);
        Assert.Equal(gold - 20, user.gold);

        // C2 and C3 feed C1's experience, and the reply reports one level gained.
        JObject levelled = Await(done => CardRequestHandler.AddCardExp("CRD0001", "C1", new List<BaseUserSelf.UserCard> { Card("C2"), Card("C3") }, done));
        Assert.Equal(1, (int)levelled["lvlup"]);
        Assert.Equal(new[] { "C1", "C2", "C4" }, levelled["usercards"]["cards"].Select(c => (string)c["uidx"]).Take(3));
    }

    [Fact]
    public void SkillCardRulesRefuseAndPrice() {
        SkillCardAction action = SkillCardAction.GetInstance();
        Assert.Equal("#1002", (string)action.useSkillCard("CRD0001", "C1")["error"]);
        Assert.Equal("#1002", (string)action.sellCards(new List<BaseUserSelf.UserCard> { new BaseUserSelf.UserCard { itemID = "CRD0001", uidx = "C9" } })["error"]);
        // A null list is refused like an empty one, with #1001.
        Assert.Equal("#1001", (string)action.sellCards(null)["error"]);
        int cash = user.cash;
        // One unknown card refuses the whole sale: C4 stays and no cash comes.
        Assert.Equal("#1002", (string)action.sellCards(new List<BaseUserSelf.UserCard> { Card("C4"), new BaseUserSelf.UserCard { itemID = "CRD0001", uidx = "C9" } })["error"]);
        Assert.Contains(user.userCards, c => c.uidx == "C4");
        Assert.Equal(cash, user.cash);
        // Capacity set below the number of owned cards makes using a card fail with #7012.
        user.maxCardQty = user.userCards.Count - 1;
        Assert.Equal("#7012", (string)action.useSkillCard("CRD0001", "C2")["error"]);

        // C3 and C5, rank 1 level 1, give 20+1+10 experience each; rank 2 C4 evolves at 0.4 plus 0.05 per
        // rank 1 material and 0.01 for its level.
        List<BaseUserSelf.UserCard> materials = new List<BaseUserSelf.UserCard> { Card("C3"), Card("C5") };
        Assert.Equal(31 + 31, action.getMaterialExp(materials));
        Assert.Equal(0.4f + 0.06f + 0.06f, action.getEvolveChance(Card("C4"), materials), 3);
        // Evolving rank 2 C4 costs 1000.
        Assert.Equal(1000, action.getEvolveCost(Card("C4")));
        Assert.Equal(0, action.getExpToNextLevel(Card("C2")));
        // C2 needs nothing more for its next level, and C3 needs 70.
        Assert.Equal(70, action.getExpToNextLevel(Card("C3")));

        int gold = user.gold;
        // Opening slot 2 for 50 gold makes it available and charges the gold at once.
        action.unlockCardSlot(2, 50);
        Assert.True(user.cardSlots[2].available);
        Assert.Equal(gold - 50, user.gold);
    }

    [Fact]
    public void AnExpiredCardLeavesTheActiveCardsAfterIt() {
        // C2 goes into slot 1, behind the card already active in slot 0.
        SkillCardAction.GetInstance().useSkillCard("CRD0001", "C2");
        // An activeTime of 1 makes slot 0's card expired. The check drops it, moves C2 forward to
        // slot 0 and leaves slot 1 inactive.
        user.cardSlots[0].details.activeTime = 1;
        user.checkCardSlots();
        Assert.Equal(new[] { true, false }, user.cardSlots.Take(2).Select(s => s.active));
        Assert.Equal("C2", user.cardSlots[0].details.uidx);

        // An opponent's slots are packed the same way.
        BaseUserChallenge opponent = new BaseUserChallenge();
        // Slot 0 holds an expired card and slot 1 holds C2's details, so the check must end with
        // C2 first.
        opponent.cardSlots = new List<BaseUser.UserCardSlot> {
            new BaseUser.UserCardSlot { available = true, active = true, details = new BaseUser.UserCardSlotsDetail { activeTime = 1 } },
            new BaseUser.UserCardSlot { available = true, active = true, details = user.cardSlots[0].details } };
        opponent.checkCardSlots();
        Assert.Equal(new[] { true, false }, opponent.cardSlots.Select(s => s.active));
        Assert.Equal("C2", opponent.cardSlots[0].details.uidx);
    }

    [Fact]
    public void GoodsAreListedFromTheStartupDataUsedAndShownAndGoToTheServer() {
        GoodsScreen screen = BuildGoods();
        // Activating the screen and running a frame fills the list from the pooled row.
        screen.gameObject.SetActive(true);
        EngineHost.RunFrame();
        // Each cell shows one slot per key of the item's startup effect; the recovery kit's show none.
        Func<string, Transform> cell = id => screen.menuMain.goodsContainer.GetComponentsInChildren<GoodsItem>().First(c => c.itemID == id).transform;
        Assert.Equal("10", cell("CNS0001").Find("Currency/Currency 1/Label Currency").GetComponent<UILabel>().text);
        Assert.Equal("home_icon_energy_01", cell("CNS0001").Find("Currency/Currency 1/Icon Currency").GetComponent<UISprite>().spriteName);
        Assert.False(cell("CNS0001").Find("Currency/Currency 2/Label Currency").gameObject.activeSelf);
        Assert.False(cell("CNS0003").Find("Currency/Currency 1/Label Currency").gameObject.activeSelf);

        int energy = user.energy, condition = user.condition;
        // Clicking a cell opens the confirmation, showing the 10 energy the item gives.
        UICamera.Click(cell("CNS0001").gameObject);
        Assert.Equal("10", screen.popupLevel2.popupConfirmation.currencyList[0].GetComponentInChildren<UILabel>().text);
        screen.popupLevel2.popupConfirmation.useConsumable();
        // Using it shows the new energy total in the result popup.
        Assert.Equal((energy + 10).ToString(), screen.popupLevel2.popupResult.currencyList1[0].GetComponentInChildren<UILabel>().text);
        // The second item is used through GoodsAction directly, without the screen.
        Assert.Equal("#0", (string)GoodsAction.GetInstance().useConsumable("CNS0002")["error"]);
        RunUntilQueued("consumable.useconsumable", 2);

        Assert.Equal(energy + 10, user.energy);
        // Condition rises by 20 but never above the user's maximum.
        Assert.Equal(Math.Min(condition + 20, user.getMaxCondition()), user.condition);
        Assert.Equal(2, user.userConsumables.First(c => c.itemID == "CNS0001").qty);
        Assert.Equal(1, user.userConsumables.First(c => c.itemID == "CNS0002").qty);
    }

    [Fact]
    public void GoodsRulesRecoverOnlyAnInjuryAndRefuseOutdatedOrMissingItems() {
        GoodsAction action = GoodsAction.GetInstance();
        int now = UtilTime.GetCurrentTimestamp();
        // The injury heals in 5 hours. The kit brings that to about 2 hours, with 5 seconds of
        // slack for time passing during the test.
        user.injury.state = 1;
        user.injury.recovery = now + 5 * 3600;
        Assert.Equal("#0", (string)action.useConsumable("CNS0003")["error"]);
        Assert.InRange(user.injury.recovery, now + 2 * 3600 - 5, now + 2 * 3600 + 5);
        // The last kit is used up, so its entry is removed and a second use is refused.
        Assert.DoesNotContain(user.userConsumables, c => c.itemID == "CNS0003");
        Assert.Equal("#1002", (string)action.useConsumable("CNS0003")["error"]);

        // An item whose category is outdated is refused, keeps its quantity of 3 and shows the
        // outdated popup.
        SystemConsumable.GetInstance().getConsumableById("CNS0001").category = "outdated";
        Assert.Equal("#1002", (string)action.useConsumable("CNS0001")["error"]);
        Assert.Equal(3, user.userConsumables.First(c => c.itemID == "CNS0001").qty);
        Assert.Equal(Localization.Get("2401 Outdated - Title"), Scenes.Loader.titleLabel.text);
    }

    [Fact]
    public void LotteryCostIsCheckedAndChargedByGoldOrToken() {
        LotteryAction action = LotteryAction.GetInstance();
        List<BaseSystemLottery> machines = SystemConfig.GetInstance().config.confLottery.machineList;
        BaseSystemLottery goldMachine = machines[0], tokenMachine = machines[1];
        int gold = user.gold, tokens = user.getTokenAmount("TOK0001");

        // Each use costs 30 gold: one use more than the gold covers fails with #7002, and just
        // enough passes.
        Assert.Equal("#7002", action.checkUseMachineCost(goldMachine, gold / 30 + 1, true));
        Assert.Equal("#0", action.checkUseMachineCost(goldMachine, gold / 30, false));
        // A passing check does not charge any gold.
        Assert.Equal(gold, user.gold);
        // Asking for one token more than owned fails with #7003, and no tokens are taken.
        Assert.Equal("#7003", action.useMachine(tokenMachine, tokens + 1, null));
        Assert.Equal(tokens, user.getTokenAmount("TOK0001"));

        // Spending all tokens sends the lottery request, and the callback's reply ends the wait.
        Await(done => Assert.Equal("#0", action.useMachine(tokenMachine, tokens, done)));
        Assert.Equal(0, user.getTokenAmount("TOK0001"));
        Assert.Equal(1, Answered("premium.usesportslab"));
        // A cost type the check does not handle is refused with #7003.
        goldMachine.costType = "ticket";
        Assert.Equal("#7003", action.checkUseMachineCost(goldMachine, 1, false));
    }

    [Fact]
    public void GiftsAreFetchedAndOneIsClaimedFromTheGiftBox() {
        bool fetched = false;
        // The list is fetched and kept in the order of the served reply.
        GiftGetter.GetInstance().getGiftData(() => fetched = true, true);
        RunUntil(() => fetched);
        JArray served = (JArray)ReplyFiles.Shipped("profile.getusergifts")["gifts"];
        Assert.Equal(served.Select(g => (string)g["collID"]), user.collGifts.Select(g => g.collID));

        // A blank gift box screen, with the popup prefab a claim may show.
        Blank.Prefab<GeneralPopupConfirmation>("00 Prefab/Popups/Popup Confirmation");
        GiftBoxScreen screen = Blank.Of<GiftBoxScreen>();
        screen.popupControl = Blank.Of<GiftBoxPopupControl>();
        screen.menuMain = Blank.Of<GiftBoxMenuMain>();
        screen.menuMain.screen = screen;
        int cash = user.cash;
        // Claiming the first gift adds its 1000 cash and removes it from the user's gift list.
        screen.claimOneGift("GIFT0001");
        RunUntil(() => user.cash != cash);
        Assert.Equal(cash + 1000, user.cash);
        Assert.Equal(served.Skip(1).Select(g => (string)g["collID"]), user.collGifts.Select(g => g.collID));
    }

    [Fact]
    public void ShopDataLoadsAtStartAndAnOfferIsBought() {
        Assert.Equal("SHP0001", SystemShopEquipments.GetInstance().getSystemShopEquip().contentID);
        // The shop's startup data gives EQPA0001 a discount of 10, while EQPE0001 gets none.
        Assert.Equal(10, SystemShopEquipments.GetInstance().getDiscount("EQPA0001", false));
        Assert.Equal(0, SystemShopEquipments.GetInstance().getDiscount("EQPE0001", true));

        ShopEquipmentScreen screen = BuildShop();
        screen.buyEquipment();
        // The bought item appears as E7 among the shirts, and cash ends at 12300.
        RunUntil(() => user.userEquipments["shirt"].Any(e => e.uidx == "E7"));
        Assert.Equal(12300, user.cash);
    }

    [Fact]
    public void ExpiredShopOfferBuysNothing() {
        // The buy reply is set to #7026, so the client shows the expired item popup and changes
        // nothing.
        ReplyFiles.Action("premium.buyshopequipments", "#7026");
        ShopEquipmentScreen screen = BuildShop();
        int cash = user.cash, count = user.userEquipments["shirt"].Count;
        screen.buyEquipment();
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal("ITEM EXPIRED", Scenes.Loader.titleLabel.text);
        Assert.Equal(cash, user.cash);
        Assert.Equal(count, user.userEquipments["shirt"].Count);
    }

    /// <summary>The goods screen with one list row of two cells and the popups' currency slots, as
    /// its scene names their parts.</summary>
    private static GoodsScreen BuildGoods() {
        Blank.Prefab<GoodsDetailMedium>("00 Prefab/Item/Block Item Consumables", 1);
        GoodsScreen screen = Blank.Of<GoodsScreen>(2);
        screen.footer = Blank.Footer();
        screen.subMenuMain.mainSubMenu.prevSubMenu = null; // the root submenu
        GoodsMenuMain menu = screen.menuMain;
        // The scroll view needs a panel and the container a widget before the list can lay out
        // cells.
        menu.goodsScrollView.gameObject.AddComponent<UIPanel>();
        menu.goodsContainer.AddComponent<UIWidget>();
        // One inactive row template holds two cells, each with the labels, three currency slots, a
        // GoodsItem and a click to onGoodsClick. It goes into the menu's pool, which the list
        // copies.
        GameObject row = new GameObject("Row");
        row.SetActive(false);
        row.transform.parent = menu.goodsContainer.transform;
        for (int j = 0; j < 2; j++) {
            Transform cell = Part<Transform>(row.transform, "Block " + j);
            foreach (string label in new[] { "Name", "Detail", "Quantity" }) Part<UILabel>(cell, "Content/Label Item " + label);
            for (int i = 1; i <= 3; i++) Slot(cell, "Currency/Currency " + i);
            cell.gameObject.AddComponent<GoodsItem>();
            cell.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(menu.onGoodsClick));
        }
        menu.pool.Add(row);
        GoodsPopupResult result = screen.popupLevel2.popupResult;
        // The confirmation gets three currency slots; the result popup puts the first in its first
        // list and the other two in its second.
        for (int i = 0; i < 3; i++) {
            screen.popupLevel2.popupConfirmation.currencyList.Add(Slot(screen.popupLevel2.popupConfirmation.transform, "Currency " + i));
            (i == 0 ? result.currencyList1 : result.currencyList2).Add(Slot(result.transform, "Currency " + i));
        }
        return screen;
    }

    /// <summary>A currency slot: an icon and a value label.</summary>
    private static GameObject Slot(Transform parent, string path) {
        Part<UISprite>(parent, path + "/Icon Currency");
        // Returns the slot's own object, the parent of its value label.
        return Part<UILabel>(parent, path + "/Label Currency").transform.parent.gameObject;
    }

    /// <summary>T on the object at this path under the parent, the path made where missing.</summary>
    private static T Part<T>(Transform parent, string path) where T : Component {
        // Walks the path one name at a time, reusing each child it finds and making the ones
        // missing.
        foreach (string name in path.Split('/')) {
            Transform child = parent.Find(name);
            if (child == null) {
                child = new GameObject(name).transform;
                child.parent = parent;
            }
            parent = child;
        }
        return parent.GetComponent<T>() ?? parent.gameObject.AddComponent<T>();
    }

    private static ShopEquipmentScreen BuildShop() {
        ShopEquipmentScreen screen = Blank.Of<ShopEquipmentScreen>();
        screen.menuMain = Blank.Of<ShopEquipMenuShop>();
        // The offer comes from the config's shop id and its first content item, so buying needs no
        // list.
        screen.menuMain.contentID = SystemConfig.GetInstance().config.confShop.shopId;
        screen.menuMain.itemData = SystemConfig.GetInstance().config.confShop.contentList[0];
        screen.popupConfirmation = Blank.Of<ShopEquipPopupConfirmation>();
        screen.footer = Blank.Footer();
        return screen;
    }
}
