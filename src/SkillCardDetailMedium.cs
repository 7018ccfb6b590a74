/*
 * Draws a small card slot that shows either a card or a placeholder state (empty, add slot, unlock
 * slot, locked), and forwards input from its UtilUIItemShow component to callbacks the owner
 * registers. initialize hooks those events once and caches action; it runs in Awake and again at
 * the start of refresh, so refresh works even before Awake. Each setCard overload sets the state
 * to Card and decides whether a tooltip may appear, setCardNull switches to Empty, and setType
 * sets any state directly. refresh then picks the background sprite and button state from that
 * state. The tooltip is built from a prefab on first show and destroyed on hide.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SkillCardDetailMedium : SkillCardDetailBase
{
	/// <summary>
	/// None is the starting state and makes refresh do nothing.
	/// </summary>
	public enum CardDetailType
	{
		Empty,
		Card,
		AddSlot,
		UnlockSlot,
		Locked,
		None
	}

	/// <summary>
	/// Handlers receive the slot that fired, so one handler can serve many slots.
	/// </summary>
	public delegate void OnCardTrigger(SkillCardDetailMedium detail);

	public Transform containerContent = null;

    public UILabel levelLabel = null;
    public UITextureSwitcher cardTexture = null;

    public UISprite markedSprite = null;
    public UILabel cooldownLabel = null;

    public UISprite rankBackgroundSprite = null;
    public UISprite rankBorderSprite = null;
    public UILabel rankLabel = null;
	public Transform containerRankFrame = null; 
    public List<UISprite> rankFrameSprites = null;

	public UIToggle highlightToggle = null;

	public UISprite spriteOther = null;

	public UtilUIItemShow cardShow = null;
	public UIButton button = null;
	public UILabel labelQuantity = null;

	SkillCardAction action = null;

	/// <summary>
	/// Each holds at most one handler; the setOn methods replace it, and an event with no handler
	/// is ignored.
	/// </summary>
	OnCardTrigger mOnCardPressed;
	OnCardTrigger mOnCardReleased;
	OnCardTrigger mOnCardClicked;

	private CardDetailType mType = CardDetailType.None;
	
	/// <summary>
	/// Gates onShowTooltip; true after the three plain setCard overloads, false after the level
	/// overload, setCardNull and disableAction.
	/// </summary>
	private bool isShowTooltip = false;

	private bool isInit = false;

	public ItemTooltipBase.Behaviour tooltipBehaviour;
	/// <summary>
	/// Live tooltip instance, or null when none exists.
	/// </summary>
	private SkillCardPopupTooltip tooltip;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
        containerContent = transform.Find("Block Content");
		levelLabel = containerContent.Find("Label Level").GetComponent<UILabel>();
		cardTexture = containerContent.Find("Texture Card").GetComponent<UITextureSwitcher>();
		labelQuantity = containerContent.Find("Label Quantity").GetComponent<UILabel>();

		highlightToggle = containerContent.Find("Block Toggle").GetComponent<UIToggle>();

		markedSprite = containerContent.Find("Icon Marked").GetComponent<UISprite>();
		cooldownLabel = containerContent.Find("Label Cooldown").GetComponent<UILabel>();

		rankBackgroundSprite = containerContent.Find("Background Rank").GetComponent<UISprite>();
		rankBorderSprite = containerContent.Find("Border Rank").GetComponent<UISprite>();
		rankLabel = containerContent.Find("Label Rank").GetComponent<UILabel>();
		containerRankFrame = containerContent.Find("Block Frame Ranking");
        rankFrameSprites = new List<UISprite>();
		rankFrameSprites.Add(containerRankFrame.Find("Frame Left").GetComponent<UISprite>());
		rankFrameSprites.Add(containerRankFrame.Find("Frame Right").GetComponent<UISprite>());

		spriteOther = transform.Find("Block Other").GetComponent<UISprite>();

		button = GetComponent<UIButton>();
		cardShow = GetComponent<UtilUIItemShow>();
	}

    [ContextMenu("Transfer to UtilLocalizer")]
    public void TransferUtilLocalizer()
    {
        levelLabel.registerToUtilLocalizer();
        cooldownLabel.registerToUtilLocalizer();
        rankLabel.registerToUtilLocalizer();
		labelQuantity.registerToUtilLocalizer();
    }

	void Awake()
	{
		initialize();
	}

	public void initialize()
	{
		// The guard makes the repeated calls from Awake and refresh hook events and fetch action
		// only once.
		if(!isInit)
		{
			cardShow.onItemPress = onCardPress;
			cardShow.onItemRelease = onCardRelease;
			cardShow.onItemSelect = onCardSelect;
			cardShow.onShowTooltip = onShowTooltip;
			cardShow.onHideTooltip = onHideTooltip;

			action = SkillCardAction.GetInstance();

			isInit = true;
		}
	}

	/// <summary>
	/// Shows the quantity label; nothing in this class hides it again.
	/// </summary>
	public void setQuantity(string quantityString)
	{
		this.labelQuantity.gameObject.SetActive(true);
		this.labelQuantity.text = quantityString;
	}

	void onCardPress()
	{
		if(mOnCardPressed != null)
		{
			mOnCardPressed(this);
		}
	}

	void onCardRelease()
	{
		if(mOnCardReleased != null)
		{
			mOnCardReleased(this);
		}
	}

	void onCardSelect()
	{
		if(mOnCardClicked != null)
		{
			mOnCardClicked(this);
		}
	}

	void onHideTooltip()
	{
		if (tooltip != null)
		{
			// Destroys the tooltip object, so the next show builds a new one from the prefab; the
			// else branch in onShowTooltip covers a second show while one is still alive.
			GameObject.Destroy(tooltip.gameObject);
			tooltip = null;
		}
	}

	void onShowTooltip()
	{
		if (isShowTooltip && card != null)
		{
			if(tooltip == null)
			{
				tooltip = UtilGeneral.ShowPrefab("00 Prefab/Tooltip/Tooltip Card").GetComponent<SkillCardPopupTooltip>();
				tooltip.behaviour = tooltipBehaviour;
			}
			else
			{
				tooltip.GetComponentInChildren<Camera>().enabled = true;
			}

			// Passes the current snapshot and this slot's transform to the tooltip.
			tooltip.show(card, this.transform);
		}
	}

	public string uidx
	{
		// Returns string.Empty when no card is set or its type is not CARD_USER; for cards from
		// the system-card overloads uidx was never assigned, so it returns null.
		get
		{
			if(this.card != null)
			{
				//Make sure its for user card
				if(this.card.cardType == SkillCardDetailBase.CARD_USER)
				{
					return this.card.uidx;
				}
			}
			
			return string.Empty;
		}
	}

	/// <summary>
	/// Stays in effect until a later setCard re-enables the tooltip and refresh sets
	/// button.isEnabled again.
	/// </summary>
	public void disableAction()
	{
		isShowTooltip = false;
		this.button.isEnabled = false;
	}

	public void setType(CardDetailType type)
	{
		mType = type;
	}

	public override void setCardNull()
	{
		mType = CardDetailType.Empty;
		isShowTooltip = false;

		base.setCardNull();
	}

	public override void setCard(BaseUserSelf.UserCard userCard)
	{
		mType = CardDetailType.Card;
		isShowTooltip = true;

		base.setCard(userCard);
	}

	public override void setCard(BaseUser.UserCardSlotsDetail userSlot)
	{
		mType = CardDetailType.Card;
		isShowTooltip = true;

		base.setCard(userSlot);
	}

	public override void setCard (BaseSystemCard sysCard)
	{
		mType = CardDetailType.Card;
		isShowTooltip = true;

		base.setCard(sysCard);
	}

	/// <summary>
	/// Shows the system card at the given level with its base stats, and without a tooltip.
	/// </summary>
	public void setCard(BaseSystemCard sysCard, int level)
	{
		mType = CardDetailType.Card;
		isShowTooltip = false;

		base.setCard(sysCard, level, sysCard.stats);
	}

	public void setOnPress(OnCardTrigger onPressed)
	{
		mOnCardPressed = onPressed;
	}

	public void setOnRelease(OnCardTrigger onReleased)
	{
		mOnCardReleased = onReleased;
	}

	public void setOnClick(OnCardTrigger onClicked)
	{
		mOnCardClicked = onClicked;
	}

	/// <summary>
	/// Needs a card when currTime is not negative; a negative time hides the label. Example:
	/// availTime 500 and currTime 380 show 120 left, while 500 or later hides it.
	/// </summary>
	public void setCooldown(int currTime)
	{
		bool show = false;
		if(currTime >= 0)
		{
			int timeLeft = card.availTime - currTime;
			if(timeLeft > 0)
			{
				show = true;
				cooldownLabel.text = UtilTime.GetFormattedTimeLeft(timeLeft, UtilTime.TimeFormat.TIMELEFT);
			}
		}
		cooldownLabel.gameObject.SetActive(show);
	}

	public void setMark(bool enable)
	{
		markedSprite.gameObject.SetActive(enable);
	}

	public void refresh()
	{
		initialize();

		if(mType == CardDetailType.None)
		{
			return;
		}

		// Each state maps to a background sprite; the button is enabled only for AddSlot,
		// UnlockSlot and Card.
		string backgroundSpriteName = string.Empty;
		bool colliderEnable = false;
		switch(mType)
		{
		case CardDetailType.Empty:
			backgroundSpriteName = "card_block_content_empty_01";
			break;
		case CardDetailType.AddSlot:
			backgroundSpriteName = "card_block_content_addslot_01";
			colliderEnable = true;
			break;
		case CardDetailType.UnlockSlot:
			backgroundSpriteName = "card_block_content_unlock_01";
			colliderEnable = true;
			break;
		case CardDetailType.Locked:
			backgroundSpriteName = "card_block_content_locked_01";
			break;
		case CardDetailType.Card:
			backgroundSpriteName = "card_block_medium_background_01";
			colliderEnable = true;
			break;
		default:
			return;
		}

		button.isEnabled = colliderEnable;

		// The Card state with no card set falls to the else branch and shows the card background
		// sprite as a placeholder.
		if(mType == CardDetailType.Card && card != null)
		{
			containerContent.gameObject.SetActive(true);
			spriteOther.gameObject.SetActive(false);

			string itemID = card.itemID;
			int rank = card.rank;
			int level = card.level;

			rankBorderSprite.color = getBorderColor();
			rankBackgroundSprite.color = getBackgroundColor();

			string levelStringFormat = string.Empty;
			
			// At the rank's max level the label shows the localized max text instead of the
			// number.
			if(action.getMaxCardLevel(rank) == level)
			{
				levelStringFormat = Localization.Get("0801 General - Label Max");
			}
			else
			{
				levelStringFormat = UtilTextFormat.FormatNumber(level);
			}
			levelLabel.text = string.Format(Localization.Get("0000 General - Level"), levelStringFormat);

			string textureName = string.Format("card_large_{0}", itemID);
			// Skips reloading when the texture already shows this card's art.
			if(cardTexture.textureName != textureName)
			{
				cardTexture.loadTexture(textureName);
			}

			rankLabel.text = UtilTextFormat.FormatNumber(rank);

			// Ranks 1 and 2 get no frame, and 3 to 5, 6 and 7 each get their own frame sprite; a
			// rank above 7 leaves the sprite name empty.
			if(rank <= 2)
			{
				containerRankFrame.gameObject.SetActive(false);
			}
			else
			{
				containerRankFrame.gameObject.SetActive(true);

				string rankFrameSpriteName = string.Empty;
				if(rank <= 5)
				{
					rankFrameSpriteName = "card_border_rank_01";
				}
				else if(rank == 6)
				{
					rankFrameSpriteName = "card_border_rank_02";
				}
				else if(rank == 7)
				{
					rankFrameSpriteName = "card_border_rank_03";
				}

				for(int x = 0; x < rankFrameSprites.Count; x++)
				{
					rankFrameSprites[x].spriteName = rankFrameSpriteName;
				}
			}
		}
		else
		{
			containerContent.gameObject.SetActive(false);
			spriteOther.gameObject.SetActive(true);

			spriteOther.spriteName = backgroundSpriteName;
		}
	}
}
