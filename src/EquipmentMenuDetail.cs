/*
 * A swipeable detail view over a list of the user's equipment. At most three large equipment
 * blocks (previous, current and next) sit under a centering scroll, 407 units apart, and they are
 * rebuilt around the selected block whenever the centred item changes. onCenter moves currIndex by
 * one, depending on whether the newly centred block lies left or right of the old one. It then
 * calls refresh, which regenerates the neighbours, and checkCurrentEquip updates the labels,
 * buttons, submenu action and footer for the item at currIndex. setUserEquipment, and
 * setIndexEquipment if needed, must run before the view is enabled or refreshed. Equip and remove
 * go through EquipmentAction and redraw when the returned error field is "#0".
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class EquipmentMenuDetail : MonoBehaviour
{
    public UICenterOnChild scrollCentering;

    /// <summary>
    /// The centred block and its local position. They survive adjustEquip so the centred block is
    /// not rebuilt, and OnEnable resets both.
    /// </summary>
    private GameObject selectedObject;
    private Vector3 selectedPos;

    public EquipmentScreen screen;

    public UIButton sellButton;

    public UILabel slotNumberLabel;
    public UILabel descriptionLabel;
    public UILabel sellValueLabel;

    public UIButton fuseButton;
    public UIButton repairButton;

    public FeatureLock fuseLock;

    
    EquipmentAction action;
    UserSelf user;
    SystemEquipment systemEquipment;

    private List<BaseUserSelf.UserEquipment> equipList;
    /// <summary>
    /// Index into equipList of the centred block.
    /// </summary>
    private int currIndex;
    private bool isInit;

    

	void Awake ()
    {
        action = EquipmentAction.GetInstance();
        user = UserSelf.GetInstance();
        systemEquipment = SystemEquipment.GetInstance();

        scrollCentering.onCenter = onCenter;

        isInit = true;
	}

    /// <summary>
    /// Clearing the selection makes the next refresh build a fresh centre block at position zero.
    /// </summary>
    void OnEnable()
    {
        selectedObject = null;
        selectedPos = Vector3.zero;

        screen.content3D.SetActive(false);

        refresh();
    }

    /// <summary>
    /// Destroys every block. If the view was scrolled away from the origin, it then shifts the
    /// scroll view by selectedPos.x with the drag effect switched off for the move, then restores
    /// MomentumAndSpring.
    /// </summary>
    void OnDisable()
    {
        List<GameObject> objDestroy = new List<GameObject>();
        foreach (Transform child in scrollCentering.transform)
        {
            objDestroy.Add(child.gameObject);
        }

        objDestroy.ForEach(delegate(GameObject child)
            {
                Destroy(child);
            });
        objDestroy.Clear();

        if (selectedPos != Vector3.zero)
        {
            UIScrollView scrollView = scrollCentering.GetComponent<UIScrollView>();
            scrollView.dragEffect = UIScrollView.DragEffect.None;
            scrollView.MoveRelative(new Vector3(selectedPos.x, 0f, 0f));
            scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
        }
    }

    /// <summary>
    /// Disables every action. Only checkCurrentEquip turns them back on.
    /// </summary>
    public void onPressed()
    {
        disableAll();
    }

    /// <summary>
    /// Instantiates a large equipment block under the scroll at the given local position and fills
    /// it with the item.
    /// </summary>
    private GameObject generateBlockEquipment(BaseUserSelf.UserEquipment equipData, Vector3 position)
    {
        GameObject go = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Equip Large", scrollCentering.transform, position);
        EquipmentDetailLarge script = go.GetComponent<EquipmentDetailLarge>();
        script.setEquipment(equipData);
        script.adjustEquipmentUser();
        return go;
    }

    private void adjustEquip()
    {
        if (!isInit || equipList == null)
        {
            return;
        }

        int equipCount = equipList.Count;
        // With an empty list, the view returns to submenu level 1 instead of building blocks.
        if (equipCount == 0)
        {
            screen.submenuManager.gotoSubMenuLevel(1);
            screen.submenuMain.adjustSubMenuIndicator();
        }
        else
        {
            // Every child except the centred block is destroyed, and the neighbours are
            // regenerated below.
            List<GameObject> objDestroy = new List<GameObject>();
            foreach (Transform child in scrollCentering.transform)
            {
                if (child.gameObject != selectedObject)
                {
                    objDestroy.Add(child.gameObject);
                }
            }

            objDestroy.ForEach(delegate(GameObject child)
                {
                    Destroy(child);
                });
            objDestroy.Clear();

            // The centred block is detached while the left neighbour is created, then re-attached
            // with unit scale at selectedPos.
            if (currIndex > 0)
            {
                if (selectedObject != null)
                {
                    selectedObject.transform.parent = null;
                }

                // Example: with the centre at x 814, the neighbours go to 407 and 1221.
                generateBlockEquipment(equipList[currIndex - 1], new Vector3(selectedPos.x - 407f, 0f, 0f));

                if (selectedObject != null)
                {
                    selectedObject.transform.parent = scrollCentering.transform;
                    selectedObject.transform.localScale = Vector3.one;
                    selectedObject.transform.localPosition = selectedPos;
                }
            }

            // Only on the first build after OnEnable, where selectedPos is zero.
            if (selectedObject == null)
            {
                selectedObject = generateBlockEquipment(equipList[currIndex], new Vector3(selectedPos.x, 0f, 0f));
            }

            // The last item has no right neighbour, and index 0 has no left one.
            if (currIndex < equipList.Count - 1)
            {
                generateBlockEquipment(equipList[currIndex + 1], new Vector3(selectedPos.x + 407f, 0f, 0f));
            }

            checkCurrentEquip();
        }
    }

    private void onCenter(GameObject centeredObject)
    {
        if (centeredObject == selectedObject)
        {
            return;
        }

        selectedPos = centeredObject.transform.localPosition;
        // The old block's position must be read before selectedObject is overwritten. That
        // comparison alone decides the index step.
        bool isLeft = selectedPos.x < selectedObject.transform.localPosition.x;
        selectedObject = centeredObject;

        if (isLeft)
        {
            currIndex--;
        }
        else
        {
            currIndex++;
        }

        refresh();
    }

    private void disableAll()
    {
        // The fuse button is touched only when the feature is unlocked, so a locked button keeps
        // its own state.
        if(!fuseLock.isLocked)
        {
            fuseButton.isEnabled = false;
            fuseButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
        }

        sellButton.isEnabled = false;
        repairButton.isEnabled = false;
        repairButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
        screen.footer.disableAction();
    }

    private void checkCurrentEquip()
    {
        disableAll();

        // Shows a 1-based position against the total. For example, index 0 of 5 items passes 1 and
        // 5 to the format.
        slotNumberLabel.text = string.Format(Localization.Get("0000 General - Value Limit"), UtilTextFormat.FormatNumber(currIndex + 1), UtilTextFormat.FormatNumber(equipList.Count));

        BaseUserSelf.UserEquipment equip = equipList[currIndex];
        BaseSystemEquipment sysEquip = systemEquipment.getEquipmentById(equip.itemID);

        // Receives the callback name and label of the main action, depending on whether the item
        // is equipped.
        SubMenuItem script = GetComponent<SubMenuItem>();

        bool isEquipped = action.isEquipmentEquipped(equip.itemID, equip.uidx);

        int sellPrice = sysEquip.getSellPriceFromGrade(equip.grade);
        descriptionLabel.text = sysEquip.description;
        sellValueLabel.text = UtilTextFormat.FormatNumber(sellPrice);

        // Repair is offered only while durability is below its maximum.
        if (equip.durability < equip.maxDurr)
        {
            repairButton.isEnabled = true;
            repairButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
        }

        // Fuse needs the feature unlocked and a free slot, for example 3 of 4 slots used.
        if(!fuseLock.isLocked && equip.numUsedSlot < equip.numSlots)
        {
            fuseButton.isEnabled = true;
            fuseButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
        }

        // An equipped item offers remove and keeps sell disabled. An unequipped one enables sell
        // and offers equip.
        if (isEquipped)
        {
            script.actionCallback = "removeEquipmentFromDetail";
            script.actionName = "0701 Main - Action Name Remove";
        }
        else
        {
            sellButton.isEnabled = true;
            script.actionCallback = "useEquipmentFromDetail";
            script.actionName = "0701 Main - Action Name Equip";
        }

        screen.onSubmenuChange(script);
        
        // When the level requirement is not met, the footer stays disabled from disableAll.
        if (equip.equipLvl <= user.level)
        {
            screen.footer.enableAction();
        }
        
        screen.menuMain.setSelectedUidx(equip.uidx);

    }

    public void setUserEquipment(List<BaseUserSelf.UserEquipment> equipments)
    {
        equipList = equipments;
    }

    public void setIndexEquipment(int idx)
    {
        // The value is clamped into the list's index range, so equipList must already be set.
        currIndex = Mathf.Clamp(idx, 0, equipList.Count - 1);
    }

    public void refresh()
    {
        adjustEquip();
    }	

    public void showMenuFuse()
    {
        BaseUserSelf.UserEquipment equip = getSelectedEquipment();
        screen.showMenuFuse(equip);
    }

    public BaseUserSelf.UserEquipment getSelectedEquipment()
    {
        return equipList[currIndex];
    }

    public void useEquipment()
    {
        BaseUserSelf.UserEquipment equip = getSelectedEquipment();
        string itemID = equip.itemID;
        string uidx = equip.uidx;

        JObject returnValue = action.useEquipment(itemID, uidx);
        if ((string)returnValue["error"] == "#0")
        {
            refresh();
        }
        else
        {
            Debug.LogWarning(returnValue["error"]);
        }
    }

    /// <summary>
    /// Removes by the item's category, not its uidx, so whatever is equipped in that category is
    /// unequipped.
    /// </summary>
    public void removeEquipment()
    {
        BaseUserSelf.UserEquipment equip = getSelectedEquipment();
        string itemID = equip.itemID;
        string category = action.getEquipmentCategory(itemID);

        JObject returnValue = action.removeEquipment(category);

        if ((string)returnValue["error"] == "#0")
        {
            refresh();
        }
        else
        {
            Debug.LogWarning(returnValue["error"]);
        }
    }
}
