using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets the player pick the material cards for a fuse and shows the success chance they add. At
/// most as many materials as there are preview slots can be picked.
/// </summary>
public class EquipmentMenuMaterial : MonoBehaviour
{
	public EquipmentScreen screen;
	public SkillCardInventory cardInventory;
	public UILabel chanceLabel;
	public EquipmentDetailMedium equipDetail;
	public SkillCardDetailMedium fuseCardDetail;
	public List<SkillCardDetailMedium> selectedCardDetails;

	private EquipmentAction action;
	private List<BaseUserSelf.UserCard> arrSelectedCards = new List<BaseUserSelf.UserCard>();
	private BaseUserSelf.UserEquipment mEquipment;
	private BaseUserSelf.UserCard mFuseCard;

	void Awake()
	{
		action = EquipmentAction.GetInstance();
	}

	void OnEnable()
	{
		screen.content3D.SetActive(false);
		refresh();
	}

	/// <summary>
	/// Cards still on cooldown and the main fuse card cannot be materials.
	/// </summary>
	private void adjustCards()
	{
		if (mEquipment == null || mFuseCard == null)
		{
			return;
		}

		equipDetail.setEquipment(mEquipment);
		equipDetail.refresh();
		fuseCardDetail.setCard(mFuseCard);
		fuseCardDetail.refresh();

		int now = UtilTime.GetCurrentTimestamp();
		List<BaseUserSelf.UserCard> userCards = UserSelf.GetInstance().userCards;
		List<BaseUserSelf.UserCard> list = new List<BaseUserSelf.UserCard>();
		for (int i = 0; i < userCards.Count; i++)
		{
			if (userCards[i].availTime > now || mFuseCard.uidx == userCards[i].uidx)
			{
				continue;
			}
			list.Add(userCards[i]);
		}
		cardInventory.setCardList(list);
		cardInventory.setSelectType(SkillCardInventory.SelectType.MULTIPLE_ONLY);
		cardInventory.setOnCardsChangeCallback(onCardsChange);
		cardInventory.setSelectedCards(arrSelectedCards);
		cardInventory.refresh();
	}

	private void adjustSelectedCards()
	{
		for (int i = 0; i < selectedCardDetails.Count; i++)
		{
			SkillCardDetailMedium detail = selectedCardDetails[i];
			if (i < arrSelectedCards.Count)
			{
				detail.setCard(arrSelectedCards[i]);
			}
			else
			{
				detail.setCardNull();
			}
			detail.setOnClick(onSelectedCardsClick);
			detail.refresh();
		}

		float chance = action.getMaterialChance(arrSelectedCards);
		string percent = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(chance, "n0"));
		chanceLabel.text = string.Format(Localization.Get("0000 General - Increase"), percent);

		screen.footer.enableAction();
	}

	/// <summary>
	/// A pick beyond the preview slots is refused by giving the inventory the current list again.
	/// </summary>
	private void onCardsChange(bool value, BaseUserSelf.UserCard card)
	{
		if (value)
		{
			if (!arrSelectedCards.Contains(card))
			{
				if (arrSelectedCards.Count < selectedCardDetails.Count)
				{
					arrSelectedCards.Add(card);
				}
				else
				{
					cardInventory.setSelectedCards(arrSelectedCards);
					cardInventory.refreshSelected();
					return;
				}
			}
		}
		else
		{
			arrSelectedCards.Remove(card);
		}

		adjustSelectedCards();
	}

	public void onSelectedCardsClick(SkillCardDetailMedium currDetail)
	{
		int index = selectedCardDetails.IndexOf(currDetail);
		if (index < 0 || index >= arrSelectedCards.Count)
		{
			return;
		}

		arrSelectedCards.RemoveAt(index);
		cardInventory.setSelectedCards(arrSelectedCards);
		cardInventory.refreshSelected();

		adjustSelectedCards();
	}

	/// <summary>
	/// The materials are copied, so changes here leave the caller's list alone.
	/// </summary>
	public void setData(BaseUserSelf.UserEquipment equipment, BaseUserSelf.UserCard fuseCard, List<BaseUserSelf.UserCard> materials)
	{
		mEquipment = equipment;
		mFuseCard = fuseCard;
		arrSelectedCards = new List<BaseUserSelf.UserCard>(materials);
	}

	public void refresh()
	{
		adjustCards();
		adjustSelectedCards();
	}

	/// <summary>
	/// May come before the menu was ever shown; it only redraws while active, and OnEnable redraws
	/// otherwise.
	/// </summary>
	public void clearMaterials()
	{
		arrSelectedCards.Clear();

		if (gameObject.activeSelf)
		{
			adjustSelectedCards();
			cardInventory.clearSelectedCards();
			cardInventory.refreshSelected();
		}
	}

	public List<BaseUserSelf.UserCard> getMaterials()
	{
		return arrSelectedCards;
	}
}
