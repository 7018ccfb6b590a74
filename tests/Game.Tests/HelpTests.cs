// J28 help: the help popup's topic tree from its JSON, a topic opened from the tree, and the pages
// that list a topic's direct subtopics.
using System.Linq;
using UnityEngine;
using Xunit;

public class HelpTests : GameTest {
    /// <summary>
    /// Topics in tree order: a topic's level gives its depth, and it belongs under the nearest
    /// earlier topic with a lower level. That nesting is what the tree test reads back.
    /// </summary>
    private const string TOPICS = "[" +
        "{\"name\":\"Training\",\"level\":1,\"title\":\"Training\",\"prefab\":\"Help Training\"}," +
        "{\"name\":\"Stats\",\"level\":2,\"title\":\"Your stats\",\"prefab\":\"Help Stats\"}," +
        "{\"name\":\"Energy\",\"level\":3,\"title\":\"Energy\",\"prefab\":\"Help Energy\"}," +
        "{\"name\":\"Condition\",\"level\":2,\"title\":\"Condition\",\"prefab\":\"Help Condition\"}," +
        "{\"name\":\"Club\",\"level\":1,\"title\":\"Your club\",\"prefab\":\"Help Club\"}]";

    /// <summary>The help popup's prefabs as their assets hold them, then HelpPopup.ShowHelp.</summary>
    private static HelpPopup ShowHelp() {
        // The popup comes from its prefab path and gets the sound attacher and these topics as its
        // help text.
        HelpPopup popup = Parts.Prefab<HelpPopup>("00 Prefab/Popups/Popup General - Help");
        popup.gameObject.AddComponent<ButtonSFXAttacher>();
        popup.helpTextData = new TextAsset(TOPICS);
        popup.subMenuMain.mainSubMenu = null; // the help pages open through their own slots
        // Empty arrays leave the submenu code nothing to index for indicators and labels.
        popup.subMenuMain.subMenuIndicator = new UIToggle[0];
        popup.subMenuMain.subMenuActiveLabel = popup.subMenuMain.subMenuNonactiveLabel = new UILabel[0];
        popup.subMenuMain.gameObject.SetActive(true);
        // Four page slots, each inactive until opened. Slot i has level i+1 and is linked both
        // ways: prevSubMenu points to the slot before it, and that slot's subMenuNext points
        // forward.
        popup.menu = new HelpMenu[4];
        for (int i = 0; i < 4; i++) {
            GameObject slot = new GameObject("Menu " + i);
            slot.SetActive(false);
            slot.transform.parent = popup.transform;
            SubMenuItem item = slot.AddComponent<SubMenuItem>();
            item.level = i + 1;
            item.prevSubMenu = i > 0 ? popup.menu[i - 1].GetComponent<SubMenuItem>() : null;
            popup.menu[i] = slot.AddComponent<HelpMenu>();
            popup.menu[i].subMenuMain = popup.subMenuMain;
            if (i > 0) popup.menu[i - 1].subMenuNext = item;
        }

        // The navigation prefab's tree gets a table and a three-level template, which the popup
        // copies for each topic.
        TreeLevel(Parts.Prefab<HelpNavigation>("00 Prefab/Help Contents/Help Content - Navigation").baseTree.AddComponent<UITable>().transform, 1);
        // One content page with the scroll view path and blocks the help code looks for.
        HelpContent page = Parts.Prefab<HelpContent>("00 Prefab/Help Contents/Help Training");
        Transform content = Child(Child(Child(page.transform, "Scroll View"), "Container"), "Content", typeof(UIWidget));
        Child(content, "Block Background", typeof(UISprite));
        Child(content, "Block Border", typeof(UISprite));
        // The same page object is registered under every other topic's prefab path, so opening any
        // topic finds a page.
        foreach (string topic in new[] { "Stats", "Energy", "Condition", "Club" }) {
            Resources.Prefabs["00 Prefab/Help Contents/Help " + topic] = page.gameObject;
        }
        // The button prefab that pages clone for their subtopic buttons.
        Parts.Prefab<ChangeHelpMenu>("00 Prefab/Block Content/Block Button Help");

        // ShowHelp is static and makes its own popup. Two frames let it start and draw, and the
        // popup actually shown is then looked up in the scene.
        HelpPopup.ShowHelp();
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        return Object.FindObjectOfType<HelpPopup>();
    }

    /// <summary>The tree's template for a level: a toggle button with its label and expander, and
    /// the next level's table inside.</summary>
    private static void TreeLevel(Transform table, int level) {
        // Each level's template is a container with a toggle button, label and icons. Levels 1 and
        // 2 also hold the next level's table, and the recursion stops at level 3, the deepest
        // topic level.
        Transform container = Child(table, "Container Level " + level);
        Transform button = Child(container, "Button Level " + level, typeof(UIToggle));
        Child(button, "Label Help", typeof(UILabel));
        Child(button, "Block Icon");
        Child(button, "Icon Arrow");
        if (level < 3) TreeLevel(Child(Child(container, "Content Level " + (level + 1)), "Table Level " + (level + 1), typeof(UITable)), level + 1);
    }

    /// <summary>
    /// Makes a named child under parent and, when a type is given, adds that component.
    /// </summary>
    private static Transform Child(Transform parent, string name, System.Type widget = null) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        if (widget != null) go.AddComponent(widget);
        return go.transform;
    }

    /// <summary>The tree as shown: each topic with its subtopics in brackets.</summary>
    private static string Tree(Transform table, int level) {
        // Only active children whose names start with the level prefix plus a dash are counted.
        // The template, named without a dash, is left out.
        return string.Join(",", table.Cast<Transform>().Where(c => c.gameObject.activeSelf && c.name.StartsWith("Container Level " + level + "-")).Select(node => {
            string label = node.Find("Button Level " + level + "/Label Help").GetComponent<UILabel>().text;
            // Level 3 has no nested table, so its nodes are read as leaves.
            Transform sub = level < 3 ? node.Find("Content Level " + (level + 1) + "/Table Level " + (level + 1)) : null;
            string children = sub == null ? "" : Tree(sub, level + 1);
            // A topic without subtopics shows its label alone; others show their children in
            // brackets.
            return children.Length == 0 ? label : label + "(" + children + ")";
        }));
    }

    private static string[] Buttons(HelpMenu page) {
        // The label of each subtopic button under a page, in child order.
        return page.GetComponentsInChildren<ChangeHelpMenu>().Select(b => b.label.text).ToArray();
    }

    [Fact]
    public void TheTreeListsTheTopicsAndViewOpensTheTickedOne() {
        HelpPopup help = ShowHelp();
        HelpNavigation navigation = help.menu[0].GetComponentInChildren<HelpNavigation>();
        Assert.Equal("Training(Stats(Energy),Condition),Club", Tree(navigation.baseTree.transform, 1));
        // The view button stays disabled until a topic is ticked.
        Assert.False(help.viewButton.isEnabled);

        // One more frame before the toggles are read from the drawn tree.
        EngineHost.RunFrame();
        UIToggle[] toggles = navigation.GetComponentsInChildren<UIToggle>();
        // Ticking the level-3 topic enables viewing.
        UICamera.Click(toggles.Single(t => t.GetComponentInChildren<UILabel>().text == "Energy").gameObject);
        Assert.True(help.viewButton.isEnabled);
        UICamera.Click(help.viewButton.gameObject);
        // Viewing a level-3 topic opens all pages down to slot 3. Slots 1 to 3 are titled along
        // the path from its root topic.
        Assert.True(help.menu[3].gameObject.activeSelf);
        Assert.Equal(new[] { "Training", "Your stats", "Energy" }, help.menu.Skip(1).Select(m => m.GetComponent<SubMenuItem>().subMenuName));
        Assert.NotNull(help.menu[3].GetComponentInChildren<HelpContent>());
        // Once a page is shown, the view button's object is hidden.
        Assert.False(help.viewButtonObject.activeSelf);
    }

    [Fact]
    public void APageListsOnlyItsDirectSubtopics() {
        HelpPopup help = ShowHelp();
        // chainOpen takes an index into the topic list, so 0 opens the first topic on page slot 1.
        help.chainOpen(0);
        EngineHost.RunFrame();
        // The page lists only its level-2 topics; the level-3 topic under the first of them is not
        // shown.
        Assert.Equal(new[] { "Stats", "Condition" }, Buttons(help.menu[1]));

        // Clicking a subtopic button opens that topic on the next slot, which lists its own
        // children.
        help.menu[1].GetComponentsInChildren<ChangeHelpMenu>()[0].OnClick();
        EngineHost.RunFrame();
        Assert.Equal(new[] { "Energy" }, Buttons(help.menu[2]));
        Assert.Equal("Your stats", help.menu[2].GetComponent<SubMenuItem>().subMenuName);

        // Index 4 is the last top-level topic. It opens on slot 1, has no subtopics, and so shows
        // no buttons.
        help.chainOpen(4);
        EngineHost.RunFrame();
        Assert.Empty(Buttons(help.menu[1]));
        Assert.Equal("Your club", help.menu[1].GetComponent<SubMenuItem>().subMenuName);
    }
}
