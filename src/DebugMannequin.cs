/*
 * Draws an OnGUI test panel for a MannequinModel that cycles through four modes. In three of them
 * it selects animation sets and clip indices and plays or stops the model; in the fourth it
 * changes or removes equipment and toggles two extension objects. Start registers the juggling
 * set, puts two entries at the front of animationSetExternal, builds the button rectangles and
 * plays once. OnGUI then reads and changes mode, currentSet, currentIndex, currCategory and
 * itemID, and playAnimation acts on them. The equipment controls reuse the same rectMode slots as
 * the animation controls, because only one group is drawn in each mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugMannequin : MonoBehaviour {
    /// <summary>
    /// Modes run from 0 to 3, and OnGUI steps through them with (mode + 1) % 4. Adding a mode
    /// therefore also means changing that modulus and getModeName.
    /// </summary>
    const int MODE_CYCLE_SPECIAL = 0;
    const int MODE_CYCLE_CUSTOM = 1;
    const int MODE_PLAY_CUSTOM = 2;
    const int MODE_CHANGE_EQUIP = 3;

    public MannequinModel model;
    public List<string> animationSetExternal;
    public List<GameObject> animationSetTest;

    /// <summary>
    /// rectMode holds the left column of six control buttons, and rectAct holds the 21 grid slots
    /// for animation set buttons.
    /// </summary>
    private List<Rect> rectMode;
    private List<Rect> rectAct;

    int mode;
    string currentSet;
    int currentIndex;

    string[] categoryList;
    int currCategory;
    string itemID;

    void Awake() {
        // Awake runs before Start and prefixes each test object's name with "test_". OnGUI later
        // uses that prefixed name as currentSet.
        foreach (GameObject __test in animationSetTest) {
            __test.name = "test_" + __test.name;
        }
    }

	void Start () {
        mode = MODE_CYCLE_SPECIAL;
        currentSet = "animation_juggling";
        currentIndex = 0;
        itemID = "EQPA0001";

        model.registerAnimationSet("animation_juggling", "animation_juggling", WrapMode.Once);

        // The two inserted entries shift any inspector-assigned items down by two.
        animationSetExternal.Insert(0, "animation_custom");
        animationSetExternal.Insert(1, "animation_juggling");

        rectAct = new List<Rect>();
        rectMode = new List<Rect>();

        // The external and test sets together must fit in these 21 slots, because OnGUI indexes
        // rectAct with one running counter over both lists.
        int __rectCount = 21;

        for (int __i=0; __i<__rectCount; ++__i) {
            // __i/7 is integer division, so for __i = 9 the column is 1: x = 140*1+160 = 300 and y
            // = 60*(9%7) = 120.
            float __x = (140f * Mathf.Floor(__i/7)) + 160f;
            float __y = (60 * (__i%7));
            rectAct.Add(new Rect(__x, __y, 140f, 60f));
        }
        
        rectMode.Add(new Rect(0f, 0f, 140f, 60f));
        rectMode.Add(new Rect(0f, 60f, 140f, 60f));
        rectMode.Add(new Rect(0f, 120f, 140f, 60f));
        // The y steps leave a 20-pixel gap after the third button.
        rectMode.Add(new Rect(0f, 200f, 140f, 60f));
        rectMode.Add(new Rect(0f, 260f, 140f, 60f));
        rectMode.Add(new Rect(0f, 320f, 140f, 60f));

        // playAnimation runs before categoryList is assigned, which works because it reads only
        // mode, currentSet and currentIndex.
        playAnimation();
        categoryList = new string[] { "shirt", "shorts", "socks", "shoes", "head", "acc" };
    }

    void OnGUI() {
        if (GUI.Button(rectMode[0], ("Mode: " + getModeName()))) {
            // currentIndex goes back to 0 only when entering either custom mode. The other modes
            // keep its value.
            mode = ((mode + 1) % 4);

            if (mode == MODE_CYCLE_CUSTOM || mode == MODE_PLAY_CUSTOM) {
                currentIndex = 0;
            }
        }

        if (mode != MODE_CHANGE_EQUIP) {
            GUI.TextArea(rectMode[1], ("Current Set: " + currentSet));

            if (mode != MODE_CYCLE_SPECIAL) {
                // The label shows the clip name at currentIndex. Clicking wraps the index, so with
                // 3 names, index 2 becomes 0.
                if (GUI.Button(rectMode[2], (("Index: " + currentIndex + "\n") + model.getAnimationName(currentSet)[currentIndex]))) {
                    int __length = model.getAnimationName(currentSet).Length;
                    currentIndex = ((currentIndex + 1) % __length);
                }
            }

            if (GUI.Button(rectMode[3], "Start Animating")) {
                playAnimation();
            }

            if (GUI.Button(rectMode[4], "Stop Animating")) {
                model.cycleSetIdle();
            }

            // __i is declared outside the loop so the test set buttons continue in rectAct after
            // the external ones. For example, with 4 external sets the first test set uses
            // rectAct[4].
            int __i = 0;
            for (; __i < animationSetExternal.Count; ++__i) {
                if (GUI.Button(rectAct[__i], ("External:\n" + animationSetExternal[__i]))) {
                    // An external set is registered under its own name before it becomes current.
                    // Test sets are only selected by name.
                    model.registerAnimationSet(animationSetExternal[__i], animationSetExternal[__i], WrapMode.Once);
                    currentSet = animationSetExternal[__i];
                    currentIndex = 0;
                }
            }

            for (int __j = 0; __j < animationSetTest.Count; ++__j) {
                if (GUI.Button(rectAct[__i], ("Test:\n" + animationSetTest[__j].name))) {
                    currentSet = animationSetTest[__j].name;
                    currentIndex = 0;
                }
                __i++;
            }
        }

        if (mode == MODE_CHANGE_EQUIP) {
            // currCategory starts at the int default of 0 and cycles through the six categories.
            if (GUI.Button(rectMode[1], ("Category: " + categoryList[currCategory]))) {
                currCategory = ((currCategory + 1) % categoryList.Length);
            }
            itemID = GUI.TextArea(rectMode[2], itemID);
            if (GUI.Button(rectMode[3], "Change Equip")) {
                // A null or empty itemID removes the equipment in the current category instead of
                // changing it.
                if (string.IsNullOrEmpty(itemID)) {
                    model.removeEquip(categoryList[currCategory]);
                } else {
                    model.changeEquip(itemID, categoryList[currCategory]);
                }
            }

            // The label reports the current active state, and clicking inverts it.
            if (GUI.Button(rectMode[4], ((!model.extShirt.gameObject.activeSelf) ? "Shirt Ext: Hidden" : "Shirt Ext: Active"))) {
                model.extShirt.gameObject.SetActive(!model.extShirt.gameObject.activeSelf);
            }

            if (GUI.Button(rectMode[5], ((!model.extShorts.gameObject.activeSelf) ? "Shorts Ext: Hidden" : "Shorts Ext: Active"))) {
                model.extShorts.gameObject.SetActive(!model.extShorts.gameObject.activeSelf);
            }
        }
    }

    public void playAnimation() {
        // MODE_CHANGE_EQUIP matches no case, so nothing plays in that mode. The start button is
        // not drawn in that mode either.
        switch(mode) {
            case MODE_CYCLE_SPECIAL:
                model.cycleSetSpecial(currentSet);
                break;
            case MODE_CYCLE_CUSTOM:
                model.cycleAnimationCustom(currentIndex, currentSet);
                break;
            case MODE_PLAY_CUSTOM:
                model.playAnimationCustom(currentIndex, currentSet);
                break;
        }
    }

    string getModeName() {
        // Any value outside 0 to 3 gives an empty label.
        switch (mode) {
            case MODE_CYCLE_SPECIAL :
                return "Cycle Special";
            case MODE_CYCLE_CUSTOM :
                return "Cycle Custom";
            case MODE_PLAY_CUSTOM :
                return "Play Custom";
            case MODE_CHANGE_EQUIP :
                return "Change Equip";
            default :
                return string.Empty;
        }
    }
}
