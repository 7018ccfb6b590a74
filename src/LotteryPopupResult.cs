/*
 * Shows the lottery result popup for a card, equipment or consumable draw. Each setData overload
 * resets the content blocks with setDefault, fills its own block, points the quick link at the
 * matching screen and plays the sound. A five-card draw starts with all cards face down in a
 * scroll view. Centering a card and letting the spring settle reveals it, shows its stars and rare
 * effect and updates the counter; the button group appears once the fifth card is reached. The
 * buttons close the popup, ask the screen to retry, or change scene by category.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryPopupResult : MonoBehaviour
{
	public LotteryScreen screen;
	public List<GameObject> extendContent;
	public AudioClip sfxLottery;

	public FeatureLock lockQuickLink;
	public UILabel labelQuickLink;
	public GameObject buttonGroup;
	
	public GameObject contentGoods;
	public GoodsDetailMedium goodsItem;
	public UILabel itemNameLabel;
	public UILabel itemDescLabel;

	public GameObject contentEquipment;
	public EquipmentDetailLarge equipItem;
	public UISprite equipHighlight;
	
	public GameObject contentCard;
	public UtilCentering starGroup;
	public SkillCardDetailLarge cardItem;
	public UISprite rareHighlight;
	public GameObject rareVFX;
	public ParticleRenderer rareRenderer;

	public GameObject contentCardFive;
	public UtilCentering fiveStarGroup;
	public UIScrollView fiveScrollView;
	public UICenterOnChild fiveScrollCenter;
	public UtilSpringControl fiveScrollSpring;
	public List<GameObject> fiveCardContainer;
	public List<SkillCardDetailLarge> fiveCardItems;
	public List<UISprite> fiveCardHighlight;
	public List<GameObject> fiveCardBack;
	public UILabel fiveCardLabel;
	

	private string category;
	private int cardFiveTarget;
	private BaseUserSelf.UserCard[] cardFiveData;


	/// <summary>
	/// The extendContent objects are shown only while this popup is enabled.
	/// </summary>
	private void OnEnable ()
	{
		foreach (GameObject content in extendContent) {
			if(content != null) {
				content.SetActive(true);
			}
		}
	}

	private void OnDisable ()
	{
		foreach (GameObject content in extendContent) {
			if(content != null) {
				content.SetActive(false);
			}
		}
		
		if (rareVFX != null) {
			rareVFX.SetActive(false);
		}
	}

	public void onButtonDone ()
	{
		screen.popupControlBackground.hide();
	}
	
	public void onButtonAgain()
	{
		screen.retryConfirmation();
	}

	/// <summary>
	/// category stays empty until a setData overload has run.
	/// </summary>
	public void onButtonLink ()
	{
		if (string.IsNullOrEmpty(category)) {
			return;
		}
		
		switch (category) {
		case "cards":
			ChangeScene.Go("0801 Skill Card Screen");
			break;
		case "equipments":
			ChangeScene.Go("0701 Equipment Screen");
			break;
		case "consumables":
			ChangeScene.Go("2401 Goods Screen");
			break;
		}
	}
	
	/// <summary>
	/// Hides every content block and the rare effect so a previous result does not stay visible;
	/// each setData then shows only its own parts.
	/// </summary>
	private void setDefault ()
	{
		contentEquipment.SetActive(false);
		contentGoods.SetActive(false);
		contentCard.SetActive(false);
		contentCardFive.SetActive(false);
		rareVFX.SetActive(false);
		buttonGroup.SetActive(true);
	}

	public void setData (BaseUserSelf.UserCard[] newCards)
	{
		setDefault();

		lockQuickLink.setLock("card");
		labelQuickLink.text = Localization.Get("0601 Card - Quick Link");
		
		category = "cards";
		
		NGUITools.PlaySound(sfxLottery);
		// Any count other than one takes the five-card path.
		if(newCards.Length == 1){
			contentCard.SetActive(true);
			
			BaseUserSelf.UserCard newCard = newCards[0];
			
			cardItem.setCard(newCard);
			cardItem.refresh();

			// Ranks 4 and up count as rare. The color table is indexed by rank minus 3, so rank 4
			// uses entry 1 and rank 5 uses entry 2.
			if (newCard.rank >= 4) {
				starGroup.gameObject.SetActive (true);
				starGroup.setContentCentering(newCard.rank);
				
				rareHighlight.gameObject.SetActive(true);
				Color _color = UtilColor.GetInstance().colorRareVFX[newCard.rank - 3];
				_color.a = 0.75f;
				rareHighlight.color = _color;
				
				rareVFX.SetActive(true);
				Color diffusionColor = UtilColor.GetInstance().colorRareVFX[newCard.rank - 3];
				rareRenderer.material.SetColor ("_TintColor", diffusionColor);
			} else {
				starGroup.gameObject.SetActive (false);
				rareHighlight.gameObject.SetActive(false);
			}

		} else {
			cardFiveData = newCards;
			contentCardFive.SetActive(true);

			// Expects at least five cards, and five entries in each five-card list.
			for	(int i = 0; i < 5; i++) {
				BaseUserSelf.UserCard newCard = newCards[i];
				fiveCardItems[i].setCard(newCard);
				fiveCardItems[i].refresh();

				fiveCardItems[i].gameObject.SetActive(false);
				fiveCardHighlight[i].gameObject.SetActive(false);
				// Each card starts face down; its back object marks it as not yet revealed.
				fiveCardBack[i].SetActive(true);
			}
			
			// The buttons stay hidden until the last card is reached.
			buttonGroup.SetActive(false);
			fiveStarGroup.gameObject.SetActive(false);
			fiveCardLabel.gameObject.SetActive(true);
			fiveCardLabel.text = string.Empty;
			
			// Plain assignment replaces any handler left from an earlier draw.
			fiveScrollView.onDragStarted = cardFiveOnDrag;
			fiveScrollCenter.onCenter = cardFiveOnCenter;
			fiveScrollCenter.CenterOn(fiveCardContainer[0].transform);
		}
	}

	private void cardFiveOnDrag ()
	{
		fiveStarGroup.gameObject.SetActive(false);
		rareVFX.SetActive(false);
	}

	private void cardFiveOnCenter (GameObject centeredObject)
	{
		// Remembers the centered card; the reveal waits for the spring's onCheck.
		cardFiveTarget = fiveCardContainer.IndexOf(centeredObject);
		fiveScrollSpring.onCheck = cardFiveOnFinish;
	}

	private void cardFiveOnFinish ()
	{
		// The reveal animation and highlight run only while the card's back is still active; the
		// counter and stars update on every centering.
		if (fiveCardBack[cardFiveTarget].gameObject.activeSelf) {
			cardFiveOnFinishFirst();
		}
		cardFiveOnFinishEach();
	}

	private void cardFiveOnFinishFirst ()
	{
		fiveCardContainer[cardFiveTarget].animation.Play();
		
		// Index 4 is the fifth card, so the button group appears and the counter is hidden when it
		// is reached.
		if (cardFiveTarget == 4) {
			buttonGroup.SetActive(true);
			fiveCardLabel.gameObject.SetActive(false);
		}

		BaseUserSelf.UserCard newCard = cardFiveData[cardFiveTarget];
		if(newCard.rank >= 4) {
			
			fiveCardHighlight[cardFiveTarget].gameObject.SetActive(true);
			Color _color = UtilColor.GetInstance().colorRareVFX[newCard.rank - 3];
			_color.a = 0.75f;
			fiveCardHighlight[cardFiveTarget].color = _color;
		}
		else
		{
			fiveCardHighlight[cardFiveTarget].gameObject.SetActive(false);
		}
	}

	private void cardFiveOnFinishEach ()
	{
		// Example: target index 2 shows "3/5".
		fiveCardLabel.text = string.Format("{0}/5",cardFiveTarget+1);			
		BaseUserSelf.UserCard newCard = cardFiveData[cardFiveTarget];
		if(newCard.rank >= 4) {
			fiveStarGroup.gameObject.SetActive (true);
			fiveStarGroup.setContentCentering(newCard.rank);
		
			Color diffusionColor = UtilColor.GetInstance().colorRareVFX[newCard.rank - 3];
			rareVFX.SetActive(true);
			rareRenderer.material.SetColor ("_TintColor", diffusionColor);
		} else {
			fiveStarGroup.gameObject.SetActive (false);
		}
	}

	public void setData (BaseUserSelf.UserEquipment newEquip)
	{
		BaseSystemEquipment sysEquip = SystemEquipment.GetInstance().getEquipmentById(newEquip.itemID);
		int grade = newEquip.grade;

		setDefault();
		contentEquipment.SetActive(true);
		
		category = "equipments";

		lockQuickLink.setLock("equipments");
		labelQuickLink.text = Localization.Get("0601 Equipment - Quick Link");
		
		equipItem.setEquipment(sysEquip, grade);
		equipItem.adjustEquipmentUser();

		// The equipment grade indexes the color table directly, unlike cards, which subtract 3
		// from the rank.
		Color _color = UtilColor.GetInstance().colorRareVFX[grade];
		_color.a = 0.75f;
		equipHighlight.color = _color;
		
		rareVFX.SetActive(true);
		Color diffusionColor = UtilColor.GetInstance().colorRareVFX[grade];
		rareRenderer.material.SetColor ("_TintColor", diffusionColor);
		
		NGUITools.PlaySound(sfxLottery);
	}

	public void setData (BaseReward.ItemReward newCons)
	{
		BaseSystemConsumable sysConsumable = SystemConsumable.GetInstance().getConsumableById(newCons.itemId);

		setDefault();
		contentGoods.SetActive(true);
		
		category = "consumables";

		lockQuickLink.setLock("consumables");
		labelQuickLink.text = Localization.Get("0601 Consumable - Quick Link");
		
		goodsItem.setGoods(sysConsumable);
		goodsItem.refresh();
		itemNameLabel.text = sysConsumable.name;
		itemDescLabel.text = sysConsumable.description;
		
		NGUITools.PlaySound(sfxLottery);
	}
}
