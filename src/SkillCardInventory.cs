using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrollable grid of skill cards with single or multiple selection. As the full inventory it also
/// shows the empty slots up to the card capacity and a tile that asks for more slots. Selection
/// changes and clicks are reported to the owning menu.
/// </summary>
public class SkillCardInventory : MonoBehaviour
{
	private const int COLUMN_COUNT = 4;
	private const int ITEM_WIDTH = 130;
	private const int ITEM_HEIGHT = 170;

	public enum SelectType
	{
		SINGLE_ONLY,
		MULTIPLE_ONLY
	}

	public delegate void OnCardsChange(bool value, BaseUserSelf.UserCard card);

	public UIScrollView scrollView;
	public Transform itemContainer;
	/// <summary>
	/// Tile pool; more tiles are cloned from the first, so one must be set in the scene.
	/// </summary>
	public List<SkillCardDetailMedium> itemList;

	/// <summary>
	/// Run by the add-slot tile of the full inventory.
	/// </summary>
	public EventDelegate OnBtnAddSlotClick;

	private List<BaseUserSelf.UserCard> cardList = new List<BaseUserSelf.UserCard>();
	private List<BaseUserSelf.UserCard> selectedCards = new List<BaseUserSelf.UserCard>();
	private List<BaseUserSelf.UserCard> sellCards = new List<BaseUserSelf.UserCard>();
	private SelectType selectType = SelectType.SINGLE_ONLY;
	private bool isInventory;
	private OnCardsChange onCardsChange;
	private SkillCardDetailMedium.OnCardTrigger onCardClick;

	public void setCardList(List<BaseUserSelf.UserCard> cards)
	{
		cardList = cards;
	}

	public void setSelectType(SelectType type)
	{
		selectType = type;
	}

	public void setIsInventory(bool value)
	{
		isInventory = value;
	}

	/// <summary>
	/// Cards in this list show the sell mark.
	/// </summary>
	public void setSellCards(List<BaseUserSelf.UserCard> cards)
	{
		sellCards = cards;
	}

	public void clearSellCards()
	{
		sellCards = new List<BaseUserSelf.UserCard>();
	}

	public void setOnCardsChangeCallback(OnCardsChange callback)
	{
		onCardsChange = callback;
	}

	public void setOnCardClickCallback(SkillCardDetailMedium.OnCardTrigger callback)
	{
		onCardClick = callback;
	}

	/// <summary>
	/// A null card clears the selection.
	/// </summary>
	public void setSelectedCard(BaseUserSelf.UserCard card)
	{
		selectedCards.Clear();
		if (card != null)
		{
			selectedCards.Add(card);
		}
	}

	/// <summary>
	/// The list is copied, so the caller may go on changing its own.
	/// </summary>
	public void setSelectedCards(List<BaseUserSelf.UserCard> cards)
	{
		selectedCards = new List<BaseUserSelf.UserCard>(cards);
	}

	public void clearSelectedCards()
	{
		selectedCards.Clear();
	}

	/// <summary>
	/// Sizes the pool and lays the tiles out in rows of COLUMN_COUNT. The full inventory has a tile
	/// for each card or free slot, whichever is more, and one add-slot tile after them.
	/// </summary>
	public void adjustCardList()
	{
		int count = cardList.Count;
		if (isInventory)
		{
			count = Mathf.Max(count, UserSelf.GetInstance().maxCardQty) + 1;
		}

		for (int i = itemList.Count; i < count; i++)
		{
			itemList.Add(UtilGeneral.ShowPrefab(itemList[0].gameObject, itemContainer).GetComponent<SkillCardDetailMedium>());
		}

		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].gameObject.SetActive(i < count);
			itemList[i].transform.localPosition = new Vector3((i % COLUMN_COUNT) * ITEM_WIDTH, (i / COLUMN_COUNT) * -ITEM_HEIGHT, 0f);
		}
	}

	public void refresh()
	{
		adjustCardList();

		int currTime = UtilTime.GetCurrentTimestamp();
		int slotCount = UserSelf.GetInstance().maxCardQty;
		for (int i = 0; i < itemList.Count; i++)
		{
			SkillCardDetailMedium item = itemList[i];
			if (!item.gameObject.activeSelf)
			{
				continue;
			}

			if (i < cardList.Count)
			{
				item.setCard(cardList[i]);
				item.setCooldown(currTime);
				item.setMark(sellCards.Contains(cardList[i]));
			}
			else
			{
				// Only the full inventory has tiles past the cards: free slots, then the add-slot
				// tile.
				item.setCardNull();
				item.setType(i < slotCount ? SkillCardDetailMedium.CardDetailType.Empty : SkillCardDetailMedium.CardDetailType.AddSlot);
			}
			item.setOnClick(onItemClick);
			item.refresh();
		}

		refreshSelected();
	}

	public void refreshSelected()
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			UIToggle highlight = itemList[i].highlightToggle;
			highlight.optionCanBeNone = true;
			highlight.value = i < cardList.Count && selectedCards.Contains(cardList[i]);
			highlight.optionCanBeNone = false;
		}
	}

	/// <summary>
	/// Scrolls so the row holding the card is at the top of the view.
	/// </summary>
	public void scrollToRow(BaseUserSelf.UserCard card)
	{
		int index = cardList.IndexOf(card);
		if (index < 0)
		{
			return;
		}

		scrollView.ResetPosition();
		scrollView.MoveRelative(new Vector3(0f, (index / COLUMN_COUNT) * ITEM_HEIGHT, 0f));
		scrollView.RestrictWithinBounds(true);
	}

	/// <summary>
	/// Single selection keeps the picked card selected when it is clicked again; multiple
	/// selection turns it off. The change is shown before the owner hears of it, so the owner may
	/// still overrule it with setSelectedCards and refreshSelected.
	/// </summary>
	private void onItemClick(SkillCardDetailMedium detail)
	{
		int index = itemList.IndexOf(detail);
		// Only the add-slot tile is clickable past the cards.
		if (index >= cardList.Count)
		{
			if (OnBtnAddSlotClick != null)
			{
				OnBtnAddSlotClick.Execute();
			}
			return;
		}

		BaseUserSelf.UserCard card = cardList[index];
		bool wasSelected = selectedCards.Contains(card);
		if (selectType == SelectType.SINGLE_ONLY)
		{
			if (!wasSelected)
			{
				selectedCards.Clear();
				selectedCards.Add(card);
				refreshSelected();
				if (onCardsChange != null)
				{
					onCardsChange(true, card);
				}
			}
		}
		else
		{
			if (wasSelected)
			{
				selectedCards.Remove(card);
			}
			else
			{
				selectedCards.Add(card);
			}
			refreshSelected();
			if (onCardsChange != null)
			{
				onCardsChange(!wasSelected, card);
			}
		}

		if (onCardClick != null)
		{
			onCardClick(detail);
		}
	}
}
