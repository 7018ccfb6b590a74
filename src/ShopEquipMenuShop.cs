/*
 * Builds a paged shop list from the shop config: offers that are still running and already started
 * go into shownList, each gets an item row in the page container for its index divided by three,
 * and one paging dot per page is laid out and colored. A center-on-child scroll view reports the
 * centered page through onCenter, which sets selectedContainer, the prev and next buttons and the
 * page label. Picking an item checks the user's gold or cash, then stores contentID and itemData
 * for ShopEquipmentScreen to read when confirming and buying. Unity runs Awake before OnEnable, so
 * isInit is set before refresh first rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Paged shop list with three offers per page. itemList index i matches shownList index i because
/// both are built in the same loop.
/// </summary>
public class ShopEquipMenuShop : MonoBehaviour
{
	public ShopEquipmentScreen screen;
	public UIScrollView scrollview;
	public Transform itemContainer;
	public List<Transform> innerContainer;
	public UIButton prevButton, nextButton;
	
	public UILabel expireTimeLabel;
	
	public Transform pagingContainer;
	public List<UISprite> pagingSprite;
	public UILabel pagingLabel;
	
	private List<EquipmentDetailLarge> itemList;
	private List<BaseSystemConfig.EquipShopContent> shownList = new List<BaseSystemConfig.EquipShopContent> ();
	private bool isInit;

	/// <summary>
	/// Index into innerContainer of the centered page.
	/// </summary>
	private int selectedContainer;
	private int pageCount;
	/// <summary>
	/// Last timestamp seen by Update, so the time label refreshes only when the timestamp changes.
	/// </summary>
	private int lastUpdate;
	
	[HideInInspector]
	public string contentID;
	public BaseSystemConfig.EquipShopContent itemData;
	public BaseSystemConfig.ConfigShop confShop;

	void OnEnable ()
	{
		refresh ();
	}

	void Awake ()
	{
		confShop = SystemConfig.GetInstance().config.confShop;
		handleExpireAndNotStarted ();

		itemList = new List<EquipmentDetailLarge> ();
		
		adjustTimeLeft ();
		isInit = true;
	}

	/// <summary>
	/// Removes expired entries from the shared config list itself, so they stay gone for every
	/// reader; offers not started yet stay there and are only left out of shownList. Iterates
	/// backward so that RemoveAt does not skip entries. An end of 0 means the offer never expires.
	/// </summary>
	void handleExpireAndNotStarted ()
	{
		int nowAt = UtilTime.GetCurrentTimestamp();

		for (int i = confShop.contentList.Count - 1; i >= 0; i--)
		{
			BaseSystemConfig.EquipShopContent item = confShop.contentList[i];

			if (item.end > 0 && item.end < nowAt)
			{
				confShop.contentList.RemoveAt (i);
			} 
		}

		// A start of 0 or any past time counts as started.
		shownList = confShop.contentList.FindAll (item => item.start <= nowAt);
	}
	
	void Update ()
	{
		int currTime = UtilTime.GetCurrentTimestamp ();
		if (lastUpdate != currTime)
		{
			lastUpdate = currTime;
			adjustTimeLeft ();
		}
	}
	
	public void refresh ()
	{
		handleExpireAndNotStarted ();
		
		screen.footer.updateFooter ();
		adjustList ();
		adjustView ();
		
		adjustSelected (true);
	}
	
	public void nextItem ()
	{
		selectedContainer++;
		adjustSelected (false);
	}
	
	public void prevItem ()
	{
		// No bounds check here or in nextItem; the index must stay inside innerContainer.
		selectedContainer--;
		adjustSelected (false);
	}
	
	private void selectItem ()
	{
		GeneralPopupCostNotEnough popup;
		
		UserSelf user = UserSelf.GetInstance ();
		EquipmentDetailLarge equipment = UIButton.current.GetComponent<EquipmentDetailLarge> ();
		
		int price = equipment.getShopPrice ();
		bool isPremium = equipment.isPremium ();
		
		// Premium offers are priced in gold and others in cash; a short balance opens the cost
		// popup and nothing is stored.
		if (isPremium && user.gold < price)
		{
			popup = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough> ();
			popup.setDataGeneral (GeneralPopupCostNotEnough.CostType.Gold, price, user.gold);
			return;
		}
		else if (!isPremium && user.cash < price)
		{
			popup = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough> ();
			popup.setDataGeneral (GeneralPopupCostNotEnough.CostType.Cash, price, user.cash);
			return;
		}
		
		int idx = itemList.IndexOf (equipment);
		
		// contentID holds the shop's id, not the offer's; the offer itself goes into itemData.
		contentID = confShop.shopId;
		itemData = shownList[idx];
		
		screen.confirmBuy ();
	}
	
	private void adjustTimeLeft ()
	{
		// A remainder of zero or less clears the label.
		int duration = confShop.end - UtilTime.GetCurrentTimestamp();
		if (duration > 0)
		{
			expireTimeLabel.text = string.Format(Localization.Get("1301 Shop - Time Left"), UtilTime.GetFormattedTimeLeft(duration, UtilTime.TimeFormat.TIMELEFT));
		}
		else
		{
			expireTimeLabel.text = string.Empty;
		}
	}
	
	private void adjustList ()
	{
		if(!isInit) return;
		
		scrollview.ResetPosition();
		
		foreach (EquipmentDetailLarge row in itemList)
		{
			Destroy (row.gameObject);
		}
		
		itemList.Clear ();
		
		// Example: 7 offers give ceil(7 / 3) = 3 pages.
		pageCount = (int) Mathf.Ceil (shownList.Count / 3f);
		for (int j = innerContainer.Count; j < pageCount; j++)
		{
			// Extra pages are copies of the first container, placed 900 units apart on x.
			Vector3 pos = new Vector3 (-72 + (j * 900), -38, 0);
			GameObject child = UtilGeneral.ShowPrefab (innerContainer[0].gameObject, itemContainer, pos);
			child.transform.localScale = innerContainer[0].transform.localScale;
			
			innerContainer.Add (child.transform);
		}
		
		// Surplus pages are destroyed, but the first is always kept as the template for copies.
		for (int j = innerContainer.Count - 1; j >= Mathf.Max (pageCount, 1); j--)
		{
			Destroy (innerContainer[j].gameObject);
			innerContainer.RemoveAt (j);
		}
		
		for (int i = 0; i < shownList.Count; i++)
		{
			Transform container = innerContainer[i / 3];
			EquipmentDetailLarge item = UtilGeneral.ShowPrefab ("00 Prefab/Item/Block Item Equip Large", container).GetComponent<EquipmentDetailLarge> ();
			item.setAction (selectItem);
			
			itemList.Add (item);
		}

		int numPaging = 0;
		numPaging = pagingSprite.Count;

		for (int i = numPaging; i < pageCount; i++)
		{
			UISprite paging = UtilGeneral.ShowPrefab (pagingSprite[0].gameObject, pagingContainer).GetComponent<UISprite> ();
			pagingSprite.Add (paging);
		}
		
		// Dots beyond pageCount are hidden rather than destroyed.
		for (int i = pagingSprite.Count - 1; i >= pageCount; i--)
		{
			pagingSprite[i].gameObject.SetActive (false);
		}

		numPaging = pageCount - 1;
		int space = -90;
		// Laid out from the last page back, each dot 30 units left of the next. Example with 3
		// pages: page 2 spans -104 to -90, page 1 -134 to -120, page 0 -164 to -150.
		for (int i = numPaging; i >= 0; i--)
		{
			pagingSprite[i].gameObject.SetActive (true);
			pagingSprite[i].rightAnchor.absolute = space;
			pagingSprite[i].leftAnchor.absolute = space - 14;
			space -= 30;
		}
		
		scrollview.ResetPosition();
		
		scrollview.GetComponent<UICenterOnChild> ().onCenter = onCenter;
		// Sets buttons and paging for the first page before the scroll view reports any center.
		onCenter (innerContainer[0].gameObject);
	}
	
	private void adjustPaging (int index)
	{
		UtilColor color = UtilColor.GetInstance ();
		for (int i = 0; i < pageCount; i++)
		{
			if (i == index)
			{
				pagingSprite[i].color = color.colorPageActive;
			}
			else
			{
				pagingSprite[i].color = color.colorPageInactive;
			}
		}
		
		pagingLabel.text = string.Format (Localization.Get("1301 Shop - Page"), UtilTextFormat.FormatNumber (index + 1), UtilTextFormat.FormatNumber (pageCount));
	}
	
	private void adjustView ()
	{
		if(!isInit) return;
		
		for (int i = 0; i < itemList.Count; i++)
		{
			// Places the three rows of a page at x -360, 0 and 360 by i % 3.
			Vector3 pos = new Vector3 (-360 + (360 * (i % 3)), 0, 0);
			itemList[i].transform.localPosition = pos;
			
			BaseSystemEquipment equip = SystemEquipment.GetInstance ().getEquipmentById (shownList[i].itemID);

			itemList[i].setEquipment (equip, shownList[i].grade);
			itemList[i].adjustEquipmentShop(shownList[i]);
		}

		// Reset so that refresh centers the first page.
		selectedContainer = 0;
	}
	
	private void adjustSelected (bool instant)
	{
		scrollview.GetComponent<UICenterOnChild> ().CenterOn (innerContainer[selectedContainer]);
	}
	
	private void onCenter (GameObject center)
	{
		selectedContainer = innerContainer.IndexOf (center.transform);
	
		prevButton.gameObject.SetActive (selectedContainer != 0);
		// Example with 3 pages: centering page 2 hides next, and centering page 0 hides prev.
		nextButton.gameObject.SetActive (selectedContainer < pageCount - 1);
		
		adjustPaging (selectedContainer);
	}
}
