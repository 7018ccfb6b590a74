using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Equipment inventory: the player's items in category order, single selection in normal mode and
/// a sell list in sell mode. The footer action follows the mode and the selected item: equip,
/// remove or sell.
/// </summary>
public class EquipmentMenuMain : MonoBehaviour
{
	private const int COLUMN_COUNT = 4;
	private const int ITEM_WIDTH = 130;
	private const int ITEM_HEIGHT = 150;

	public EquipmentScreen screen;
	public Transform itemContainer;
	/// <summary>
	/// Tile pool; more tiles are cloned from the first, so one must be set in the scene.
	/// </summary>
	public List<EquipmentDetailMedium> itemList;
	public UIToggle sellToggle;
	public UIButton detailButton;
	public UIButton fuseButton;
	public UIButton repairButton;
	public FeatureLock fuseLock;

	private EquipmentAction action;
	private UserSelf user;
	private List<BaseUserSelf.UserEquipment> equipList = new List<BaseUserSelf.UserEquipment>();
	private List<BaseUserSelf.UserEquipment> sellList = new List<BaseUserSelf.UserEquipment>();
	private string selectedUidx = string.Empty;
	private bool isSellMode;
	private bool isInit;

	void Awake()
	{
		action = EquipmentAction.GetInstance();
		user = UserSelf.GetInstance();
		isInit = true;
	}

	void OnEnable()
	{
		screen.content3D.SetActive(true);
		refresh();
	}

	public void refresh()
	{
		if (!isInit)
		{
			return;
		}

		adjustEquipList();
		adjustItems();
		adjustSelected();
		screen.charModel.changeEquip(user.equipments);
	}

	/// <summary>
	/// All owned items, category by category in EquipmentAction.CategoryList order. The detail menu
	/// pages through the same list.
	/// </summary>
	private void adjustEquipList()
	{
		equipList = new List<BaseUserSelf.UserEquipment>();
		foreach (string category in EquipmentAction.CategoryList)
		{
			if (user.userEquipments.ContainsKey(category))
			{
				equipList.AddRange(user.userEquipments[category]);
			}
		}
	}

	private void adjustItems()
	{
		for (int i = itemList.Count; i < equipList.Count; i++)
		{
			itemList.Add(UtilGeneral.ShowPrefab(itemList[0].gameObject, itemContainer).GetComponent<EquipmentDetailMedium>());
		}

		for (int i = 0; i < itemList.Count; i++)
		{
			EquipmentDetailMedium item = itemList[i];
			if (i < equipList.Count)
			{
				BaseUserSelf.UserEquipment equip = equipList[i];
				item.gameObject.SetActive(true);
				item.transform.localPosition = new Vector3((i % COLUMN_COUNT) * ITEM_WIDTH, (i / COLUMN_COUNT) * -ITEM_HEIGHT, 0f);
				item.setEquipment(equip, action.isEquipmentEquipped(equip.itemID, equip.uidx));
				item.setOnClick(onItemClick);
				item.refresh();
				item.setLevelColor();
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Highlights the selection (or the sell list in sell mode), sets the buttons, and switches the
	/// submenu's footer action by method name.
	/// </summary>
	private void adjustSelected()
	{
		BaseUserSelf.UserEquipment selected = getSelectedEquipment();

		for (int i = 0; i < equipList.Count; i++)
		{
			UIToggle outline = itemList[i].selectedOutline;
			outline.optionCanBeNone = true;
			outline.value = isSellMode ? sellList.Contains(equipList[i]) : equipList[i] == selected;
			outline.optionCanBeNone = false;
		}

		bool hasSelected = !isSellMode && selected != null;
		setButton(detailButton, hasSelected);
		setButton(repairButton, hasSelected && selected.durability < selected.maxDurr);
		// A locked fuse button keeps its lock look, so it is left untouched.
		if (!fuseLock.isLocked)
		{
			setButton(fuseButton, hasSelected && selected.numUsedSlot < selected.numSlots);
		}

		SubMenuItem menuData = GetComponent<SubMenuItem>();
		bool actionEnabled;
		if (isSellMode)
		{
			menuData.actionCallback = "sellEquipments";
			menuData.actionName = "0701 Main - Action Name Sell";
			actionEnabled = sellList.Count > 0;
		}
		else if (hasSelected && action.isEquipmentEquipped(selected.itemID, selected.uidx))
		{
			menuData.actionCallback = "removeEquipment";
			menuData.actionName = "0701 Main - Action Name Remove";
			actionEnabled = true;
		}
		else
		{
			// An item whose required level is above the player's cannot be equipped.
			menuData.actionCallback = "useEquipment";
			menuData.actionName = "0701 Main - Action Name Equip";
			actionEnabled = hasSelected && selected.equipLvl <= user.level;
		}
		screen.onSubmenuChange(menuData);

		if (actionEnabled)
		{
			screen.footer.enableAction();
		}
		else
		{
			screen.footer.disableAction();
		}
	}

	private void setButton(UIButton button, bool enabled)
	{
		button.isEnabled = enabled;
		button.GetComponent<UIButtonMulti>().UpdateColor(enabled, true);
	}

	/// <summary>
	/// In sell mode a click adds the item to or takes it off the sell list; equipped items cannot be
	/// sold. Otherwise the click selects the item.
	/// </summary>
	private void onItemClick(EquipmentDetailMedium detail)
	{
		BaseUserSelf.UserEquipment equip = equipList[itemList.IndexOf(detail)];
		if (isSellMode)
		{
			if (sellList.Contains(equip))
			{
				sellList.Remove(equip);
			}
			else if (!action.isEquipmentEquipped(equip.itemID, equip.uidx))
			{
				sellList.Add(equip);
			}
		}
		else
		{
			selectedUidx = equip.uidx;
		}
		adjustSelected();
	}

	public void onToggleSell()
	{
		isSellMode = UIToggle.current.value;
		// Switching modes always drops the pending sell list.
		sellList.Clear();
		refresh();
	}

	public BaseUserSelf.UserEquipment getSelectedEquipment()
	{
		foreach (BaseUserSelf.UserEquipment equip in equipList)
		{
			if (equip.uidx == selectedUidx)
			{
				return equip;
			}
		}
		return null;
	}

	public List<BaseUserSelf.UserEquipment> getSellEquipments()
	{
		return sellList;
	}

	public void setSelectedUidx(string uidx)
	{
		selectedUidx = uidx;
	}

	public void resetSelected()
	{
		selectedUidx = string.Empty;
	}

	/// <summary>
	/// Setting the toggle may fire onToggleSell; the mode and the list are already cleared, so that
	/// refresh matches.
	/// </summary>
	public void resetSell()
	{
		isSellMode = false;
		sellList.Clear();
		sellToggle.value = false;
	}

	/// <summary>
	/// The detail menu opens on the selected item, or on the first when nothing is selected.
	/// </summary>
	public void setDetailEquipment()
	{
		adjustEquipList();
		screen.menuDetail.setUserEquipment(equipList);
		screen.menuDetail.setIndexEquipment(equipList.IndexOf(getSelectedEquipment()));
	}

	public void showMenuFuse()
	{
		screen.showMenuFuse(getSelectedEquipment());
	}

	public void useEquipment()
	{
		BaseUserSelf.UserEquipment equip = getSelectedEquipment();
		if (equip == null) return;

		JObject result = action.useEquipment(equip.itemID, equip.uidx);
		if ((string)result["error"] == "#0")
		{
			refresh();
		}
		else
		{
			Debug.LogWarning(result["error"]);
		}
	}

	public void removeEquipment()
	{
		BaseUserSelf.UserEquipment equip = getSelectedEquipment();
		if (equip == null) return;

		JObject result = action.removeEquipment(action.getEquipmentCategory(equip.itemID));
		if ((string)result["error"] == "#0")
		{
			refresh();
		}
		else
		{
			Debug.LogWarning(result["error"]);
		}
	}
}
