/*
 * Shows the user's combined playstyle across six categories. Each category gets a name label and a
 * row of option sprites, where the current option uses the plain sprite and the others the
 * "_empty" variant. One object from pospatotbObject, chosen by three of the categories, is shown
 * with icons for two others. Footer info is turned on while the menu is enabled and off when it is
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillCardPlaystyleMenu : MonoBehaviour {
    public SkillCardScreen screen;

    public UILabel posLabel;
    public UILabel agrLabel;
    public UILabel patLabel;
    public UILabel tckLabel;
    public UILabel mndLabel;
    public UILabel otbLabel;

    public List<UISprite> posToggle;
    public List<UISprite> agrToggle;
    public List<UISprite> patToggle;
    public List<UISprite> tckToggle;
    public List<UISprite> mndToggle;
    public List<UISprite> otbToggle;

    public UISprite mndSprite;

    public List<GameObject> pospatotbObject;

    private UISprite agrSprite;
    private UISprite tckSprite;

    private UserSelf user;

    void Awake() {
        user = UserSelf.GetInstance();
    }

    void OnEnable() {
        refresh();
        screen.setFooterInfo(true);
        screen.footer.hideCurrency();
    }

    void OnDisable() {
        screen.setFooterInfo(false);
    }

    void Start () {
    }

    void Update () {
    }

    private void adjustPlaystyle() {
        string[] names          = BasePlaystyle.PlaystyleString;
        string[][] options      = BasePlaystyle.PlaystyleOption;
        BasePlaystyle playstyle = user.getTotalPlaystyle();

        string[] values         = playstyle.getCurrentPlaystyleName();
        int[] indexes           = playstyle.getCurrentPlaystyleIndex();
        posLabel.text           = values[0];
        agrLabel.text           = values[1];
        patLabel.text           = values[2];
        tckLabel.text           = values[3];
        mndLabel.text           = values[4];
        otbLabel.text           = values[5];

        // The array order matches the category order of names, options, values and indexes, 0
        // through 5.
        List<UISprite>[] sprites = new List<UISprite>[] { posToggle, agrToggle, patToggle, tckToggle, mndToggle, otbToggle };
        for (int i = 0; i < 6; i++) {
            string name = names[i];
            for (int j = 0; j < options[i].Length; j++) {
                string val = options[i][j];
                // Only the option at the current index gets the plain sprite name; every other
                // option gets "_empty" appended.
                string emp = j != indexes[i] ? "_empty" : string.Empty;
                string s = string.Format("general_ps_{0}_{1}{2}", name, val, emp);
                sprites[i][j].spriteName = s;
            }
        }

        // Treats the indexes of categories 0, 2 and 5 as base-3 digits: indexes 1, 2 and 0 give 9
        // + 6 + 0 = 15, so only the object at position 15 is shown.
        int psPatOtb = indexes[0] * 9 + indexes[2] * 3 + indexes[5];
        for (int i = 0; i < pospatotbObject.Count; i++) {
            if (i == psPatOtb) {
                pospatotbObject[i].SetActive(true);
                // The icon children are looked up by name on the shown object each time, then set
                // from categories 1 and 3.
                agrSprite = pospatotbObject[i].transform.Find("Icon Aggressive").GetComponent<UISprite>();
                tckSprite = pospatotbObject[i].transform.Find("Icon Tackling").GetComponent<UISprite>();
                agrSprite.spriteName = string.Format("card_icon_ps_{0}_{1}", names[1], options[1][indexes[1]]);
                tckSprite.spriteName = string.Format("card_icon_ps_{0}_{1}", names[3], options[3][indexes[3]]);
            } else {
                pospatotbObject[i].SetActive(false);
            }
        }
    }

    public void refresh() {
        adjustPlaystyle();
    }
}
