/*
 * Builds the help navigation page as a collapsible tree of up to three levels from the flattened
 * help data. It clones template containers found under baseTree and removes the templates when
 * done. Each entry adds one toggle in data order, so a toggle's list position equals the entry's
 * data index, which changePage passes to the popup's chainOpen. The view button starts disabled
 * and is enabled by toggle changes once the first Update has run. initialize does nothing here;
 * instead, HelpPopup wires this page through initializeNavigation and setViewButton.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpNavigation : HelpContent
{
    public GameObject baseTree;

    private UIButton viewButton;
    private HelpPopup mainPopup;
    private List<UIToggle> toggleList;
    private bool prepareEnded;

    void Start ()
    {
        prepareEnded = false;
        generateTree();
    }

    void Update ()
    {
        // Toggle changes during the first frame after Start leave the view button disabled.
        if (!prepareEnded){
            prepareEnded = true;
        }
    }

    public override void initialize (SubMenuMain main, SubMenuItem nextItem, int contentIndex)
    {
    }

    public void initializeNavigation (HelpPopup popup)
    {
        mainPopup = popup;
    }

    public void setViewButton (UIButton button)
    {
        viewButton = button;
        viewButton.isEnabled = false;
        // changePage clears this listener before opening a page, so later presses do nothing.
        viewButton.onClick.Add (new EventDelegate (changePage));
    }

    private void enableViewButton ()
    {
        if (prepareEnded && !viewButton.isEnabled) {
            viewButton.isEnabled = true;
        }
        
    }

    /// <summary>
    /// Returns the index of the first toggle that is on, or -1 when none is. Because list order
    /// follows data order, the result is a help data index.
    /// </summary>
    private int getActiveIdx ()
    {
        for (int i = 0; i < toggleList.Count; i++)
        {
            if (toggleList [i].value)
            {
                return i;
            }
        }
        return -1;
    }

    private void changePage ()
    {
        int activeIdx = getActiveIdx();
        if (activeIdx != -1) {
            viewButton.onClick.Clear ();
            mainPopup.chainOpen (activeIdx);
        }
    }

    private void generateTree ()
    {
        toggleList = new List<UIToggle> ();
        HelpData[] datas = HelpData.GetData();

        HelpData data;
        // Per-depth arrays indexed by level minus one: count holds the siblings placed so far,
        // nodeLevels the latest node, nodeParents the table to attach to, and containerBases the
        // template to clone.
        int[] count = new int[3];
        GameObject[] nodeLevels = new GameObject[3];
        Transform[] nodeParents = new Transform[3] {
                baseTree.transform, null, null
        };
        GameObject[] containerBases = new GameObject[3] {
            nodeParents [0].FindChild ("Container Level 1").gameObject, null, null
        };

        int lastLevel = 3;
        for (int i = 0; i < datas.Length; i++)
        {
            data = datas [i];

            int currLevel = data.level;
            int nextLevel = currLevel + 1;
            int prevLevel = currLevel - 1;
            int lastIdx = lastLevel-1;

            // When the previous entry was deeper, the template for its level has no further use
            // under that parent and is destroyed.
            if(lastLevel > currLevel) {
                GameObject.Destroy (containerBases [lastIdx]);
                containerBases [lastIdx] = null;
            }
            // A previous entry at level 1 or 2 that is followed by one at the same or a shallower
            // level has no children, so its expand icon and arrow are removed. Level 3 entries are
            // not touched here.
            if(lastLevel < 3 && lastLevel >= currLevel) {
                GameObject.Destroy (nodeLevels [lastIdx].transform.FindChild ("Button Level " + lastLevel).FindChild ("Block Icon").gameObject);
                GameObject.Destroy (nodeLevels [lastIdx].transform.FindChild ("Button Level " + lastLevel).FindChild ("Icon Arrow").gameObject);
            }

            nodeLevels [prevLevel] = GameObject.Instantiate (containerBases [prevLevel]) as GameObject;
			nodeLevels [prevLevel].name = "Container Level "+currLevel+"-"+count[prevLevel];
			nodeLevels [prevLevel].transform.parent = nodeParents [prevLevel];
			nodeLevels [prevLevel].transform.localScale = Vector3.one;
			// Each sibling sits 64 units below the previous one, so the third sibling gets y =
			// -128; the counter is raised afterwards.
			nodeLevels [prevLevel].transform.localPosition = new Vector3 (0, -64 * count [prevLevel]++, 0);
            nodeLevels[prevLevel].SetActive (true);

            nodeLevels [prevLevel].transform.FindChild ("Button Level " + currLevel).FindChild ("Label Help").GetComponent<UILabel>().text = data.name;
            toggleList.Add (nodeLevels [prevLevel].transform.FindChild ("Button Level " + currLevel).GetComponent<UIToggle>());

            // Entries at levels 1 and 2 prepare their own child table and template for the next
            // level, and reset that level's sibling count.
            if(currLevel < 3) {
                nodeParents[currLevel] = nodeLevels[prevLevel].transform.FindChild("Content Level " + nextLevel).FindChild("Table Level " + nextLevel);
                containerBases[currLevel] = nodeParents[currLevel].FindChild("Container Level " + nextLevel).gameObject;
                count[currLevel] = 0;
            }

            if (currLevel == 1) {
                // When a level 2 table repositions, it also repositions the top-level table, so
                // the outer layout follows the inner table's size.
                nodeParents [1].GetComponent<UITable> ().onReposition = new UITable.OnReposition (nodeParents [0].GetComponent<UITable> ().Reposition);
            }
            
            lastLevel = data.level;
        }

        // Removes the templates still left after the loop, so only clones remain in the tree.
        for (int i = 0; i < 3; i++) {
            if (containerBases [i] != null) {
                GameObject.Destroy (containerBases [i]);
                containerBases [i] = null;
            }
        }

        // The last entry cannot have children, so the same icon removal runs once more for it.
        if(lastLevel < 3) {
            GameObject.Destroy (nodeLevels [lastLevel-1].transform.FindChild ("Button Level " + lastLevel).FindChild ("Block Icon").gameObject);
            GameObject.Destroy (nodeLevels [lastLevel-1].transform.FindChild ("Button Level " + lastLevel).FindChild ("Icon Arrow").gameObject);
        }

        foreach (UIToggle toggle in toggleList)
        {
            toggle.onChange.Add (new EventDelegate (enableViewButton));
        }
    }
}
