/*
 * Draws the full-size card from the base snapshot and can overlay a pending level-up preview.
 * InitFind wires the serialized fields by child path and is run from the context menu, and
 * TransferUtilLocalizer registers the labels. Awake caches action and sets isInit; refresh runs in
 * OnEnable and on demand, but does nothing until Awake has run and a card is set. Every setCard
 * override clears the preview, so setPreviewCard must come after setCard and before refresh.
 * refresh first derives level, experience bar, duration and cooldown from the card, then replaces
 * them with preview values where the preview raises the level.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SkillCardDetailLarge : SkillCardDetailBase
{
	/// <summary>
	/// Rank frame variants: one shared by ranks 3 to 5 and one each for 6 and 7; ranks 1 and 2 show
	/// none.
	/// </summary>
	public GameObject rankObject35;
	public GameObject rankObject6;
	public GameObject rankObject7;

	public UISprite bgLeft;
	public UISprite bgRight;
	public UISprite bgTop;
	public UISprite bgBottom;
	public UISprite bgHeader;

	public UISprite elementSprite = null;
	public List<UISprite> playstyleSprites = null;
	public UITextureSwitcher imageTexture = null;

	public UILabel cardNoLabel = null;
	public UILabel nameLabel = null;
	/// <summary>
	/// Six stat slots that refresh fills in order with non-zero stats, so it relies on a card
	/// having at most six non-zero stats.
	/// </summary>
	public List<UILabel> statsLabel = null;
	/// <summary>
	/// Seven rank pips; refresh shows the first `rank` of them.
	/// </summary>
	public List<GameObject> rankObjects = null;

	public UILabel cooldownLabel = null;
	public UILabel durationLabel = null;
	public UILabel levelLabel = null;
	public UILabel nextExpLabel = null;
	public UISprite nextExpSprite = null;

	public GameObject blockLevelup = null;
	public GameObject levelupIcon = null;
	public GameObject maxlevelIcon = null;
	public UILabel randomupLabel = null;
	public GameObject atupIcon = null;
	public GameObject cdupIcon = null;

	SkillCardAction action = null;

	/// <summary>
	/// Card whose level, experience, stat points, duration and cooldown are shown as a pending
	/// level-up; null means no preview overlay.
	/// </summary>
	BaseUserSelf.UserCard levelupPreviewCard = null;

	/// <summary>
	/// Set in Awake; refresh returns early until then because action would still be null.
	/// </summary>
	private bool isInit = false;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		// Find returns null for a missing child, so a renamed node makes the following .gameObject
		// or GetComponent access throw.
		rankObject35 = transform.Find("Block Frame Rank 3-5").gameObject;
		rankObject6 = transform.Find("Block Frame Rank 6").gameObject;
		rankObject7 = transform.Find("Block Frame Rank 7").gameObject;

		Transform blockBg = transform.Find("Block Card Border");
		bgLeft = blockBg.Find("Block Border Left").GetComponent<UISprite>();
		bgRight = blockBg.Find("Block Border Right").GetComponent<UISprite>();
		bgTop = blockBg.Find("Block Border Top").GetComponent<UISprite>();
		bgBottom = blockBg.Find("Block Border Bottom").GetComponent<UISprite>();
		bgHeader = blockBg.Find("Block Header").GetComponent<UISprite>();

		Transform blockContent = transform.Find("Content");

		Transform statContainer = blockContent.Find("Container Block Stats");
		statsLabel = new List<UILabel>();
		// Child names are 1-based, so list index x-1 holds "Label Stats x".
		for(int x = 1; x <= 6; x++)
		{
			statsLabel.Add(statContainer.Find("Label Stats " + x).GetComponent<UILabel>());
		}

		Transform containerRank = blockContent.Find("Container Rank");
		rankObjects = new List<GameObject>();
		for(int x = 1; x <= 7; x++)
		{
			rankObjects.Add(containerRank.Find("Rank " + x).gameObject);
		}

		Transform blockExp = blockContent.Find("Currency Exp");
		levelLabel = blockExp.Find("Label Level").GetComponent<UILabel>();
		nextExpLabel = blockExp.Find("Label Next").GetComponent<UILabel>();
		nextExpSprite = blockExp.Find("Bar Experience").Find("Foreground").GetComponent<UISprite>();

		playstyleSprites = new List<UISprite>();
		for(int x = 1; x <= 2; x++)
		{
			playstyleSprites.Add(blockContent.Find("Icon Playing Style " + x)
			                     .GetComponent<UISprite>());
		}

		elementSprite = blockContent.Find("Icon Element Card").GetComponent<UISprite>();
		imageTexture = blockContent.Find("Image Large Card").GetComponent<UITextureSwitcher>();

		cardNoLabel = blockContent.Find("Label Card Code").GetComponent<UILabel>();
		nameLabel = blockContent.Find("Label Card Name").GetComponent<UILabel>();
		cooldownLabel = blockContent.Find("Currency Cooldown").Find("Label Cooldown").GetComponent<UILabel>();
		durationLabel = blockContent.Find("Currency Duration").Find("Label Duration").GetComponent<UILabel>();

		Transform blockLevelup = blockContent.Find("Container Levelup");
		this.blockLevelup = blockLevelup.gameObject;
		levelupIcon = blockLevelup.Find("Icon Arrow LV").gameObject;
		maxlevelIcon = blockLevelup.Find("Label MAX LV").gameObject;
		atupIcon = blockLevelup.Find("Icon Arrow AT").gameObject;
		cdupIcon = blockLevelup.Find("Icon Arrow CD").gameObject;
		randomupLabel = blockLevelup.Find("Label Random Stat").GetComponent<UILabel>();
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		cardNoLabel.registerToUtilLocalizer();
		nameLabel.registerToUtilLocalizer();
		cooldownLabel.registerToUtilLocalizer();
		durationLabel.registerToUtilLocalizer();
		levelLabel.registerToUtilLocalizer();
		nextExpLabel.registerToUtilLocalizer();
		randomupLabel.registerToUtilLocalizer();
		foreach(var label in statsLabel)
		{
			label.registerToUtilLocalizer();
		}
	}

	void Awake()
	{
		action = SkillCardAction.GetInstance();
		
		isInit = true;
	}

	void OnEnable()
	{
		// Redraws with whatever card was set while the object was disabled; returns harmlessly if
		// none is set.
		refresh();
	}

	public override void setCard(BaseUserSelf.UserCard userCard)
	{
		base.setCard(userCard);
		// A new card invalidates any earlier preview; the other overrides do the same.
		levelupPreviewCard = null;
	}

	public override void setCard(BaseSystemCard userCard)
	{
		base.setCard(userCard);
		levelupPreviewCard = null;
	}

	public override void setCard(BaseUser.UserCardSlotsDetail activeCard)
	{
		base.setCard(activeCard);
		levelupPreviewCard = null;
	}

	public override void setCard(BaseSystemCard sysCard, int level, BaseStats stats)
	{
		base.setCard(sysCard, level, stats);
		levelupPreviewCard = null;
	}

	/// <summary>
	/// Takes effect at the next refresh and must follow setCard, which clears it.
	/// </summary>
	public void setPreviewCard(BaseUserSelf.UserCard userCard)
	{
		levelupPreviewCard = userCard;
	}

	public void refresh()
	{
		if(!isInit || card == null)
		{
			return;
		}

		UtilColor utilColor = UtilColor.GetInstance();

		string itemID = card.itemID;
		string cardName = card.name;
		string cardElement = card.element;
		int cardNo = card.cardNo;
		int rank = card.rank;
		int maxLevel = action.getMaxCardLevel(rank);
		BaseStats stats = card.totalStats;
		BasePlaystyle playstyle = card.playstyle;
		int level = card.level;
		int experience = card.experience;
		// The amount still needed for the next level comes from action using rank, level and
		// current experience.
		int expNeeded = action.getExpToNextLevel(rank, level, experience);
		int duration = card.duration;
		int cooldown = card.cooldown;
		// Compared with the rank's cap; when true the next-exp label shows the localized "None"
		// text instead of a number.
		bool isMax = (level == maxLevel);
		float fillAmount = 0;
		// Fill is the progress between the thresholds for the current and next level. Example:
		// thresholds 100 and 300 with 250 experience give (250-100)/(300-100) = 0.75.
		if(card.cardType == SkillCardDetailBase.CARD_USER)
		{
			int preExp = action.getExpRate(level);
			int postExp = action.getExpRate(level + 1);
			fillAmount = (float)(experience-preExp) / ((float)postExp-preExp);
		}

		string colorLevel = utilColor.colorDefault;

		bool hasAttackUp = false;
		// The preview overlay applies only below the max level; otherwise the level-up block is
		// hidden and the tinted labels return to white.
		if(level != maxLevel && levelupPreviewCard != null)
		{
			Color colorPreview = utilColor.colorCardLevelup;

			blockLevelup.SetActive(true);

			bool isLevelUp = false;
			int levelRandomUp = 0;
			// Only a higher preview level replaces the shown level and tints it; a preview at the
			// same level still updates experience and the bar.
			if(levelupPreviewCard.level > level)
			{
				level = levelupPreviewCard.level;
				colorLevel = utilColor.colorCardPreview;
				isLevelUp = true;
			}
			// Recomputed because the preview level may reach the cap, which fills the bar and
			// switches the label to "None".
			isMax = (level == maxLevel);
			levelupIcon.SetActive(isLevelUp);
			maxlevelIcon.SetActive(level == maxLevel);

			experience = levelupPreviewCard.experience;
			expNeeded = action.getExpToNextLevel(rank, level, experience);
			
			nextExpLabel.color = colorPreview;
			nextExpSprite.color = colorPreview;
			if(isMax)
			{
				fillAmount = 1;
			}
			else
			{
				int preExp = action.getExpRate(level);
				int postExp = action.getExpRate(level + 1);
				fillAmount = (float)(experience-preExp) / ((float)postExp-preExp);
			}

			// The whole stat points of the preview become the random-stat bonus shown, e.g. 2.7
			// shows 2. While it is shown, the stat list below is not redrawn and keeps its last
			// contents.
			if(levelupPreviewCard.statPoints >= 1)
			{
				levelRandomUp = (int)System.Math.Floor(levelupPreviewCard.statPoints);
				hasAttackUp = true;
			}

			randomupLabel.gameObject.SetActive(hasAttackUp);
			randomupLabel.text = string.Format(Localization.Get("0801 Levelup - Random Stat"),
			                                   UtilTextFormat.FormatNumber(levelRandomUp));
			if(isLevelUp)
			{
				duration = levelupPreviewCard.duration;
				cooldown = levelupPreviewCard.cooldown;
				durationLabel.color = colorPreview;
				cooldownLabel.color = colorPreview;
			}
			else
			{
				durationLabel.color = Color.white;
				cooldownLabel.color = Color.white;
			}

			atupIcon.SetActive(isLevelUp);
			cdupIcon.SetActive(isLevelUp);
		}
		else
		{
			blockLevelup.SetActive(false);
			nextExpLabel.color = Color.white;
			nextExpSprite.color = Color.white;
			durationLabel.color = Color.white;
			cooldownLabel.color = Color.white;
		}

		// Hides all stat labels, then fills them from the front with each non-zero stat, so zero
		// stats leave no gaps.
		if(!hasAttackUp)
		{
			for(int x = 0; x < statsLabel.Count; x++)
			{
				statsLabel[x].gameObject.SetActive(false);
			}
			
			string[] statStrings = BaseStats.StatString;
			int statIndex = 0;
			for(int x = 0; x < statStrings.Length; x++)
			{
				string statString = statStrings[x];
				int statValue = stats[statString];
				if(statValue != 0)
				{
					// The stat color string is prepended to the value from GetDiffValue before it
					// goes into the localized stat format.
					string statNewColor = utilColor.colorStatOther + UtilGeneral.GetDiffValue(statValue);
					statsLabel[statIndex].gameObject.SetActive(true);
					statsLabel[statIndex].text = string.Format(Localization.Get("0000 General - Stat"),
					                                           statString,
					                                           statNewColor);
					statIndex++;
				}
			}
		}

		rankObject35.SetActive(rank >= 3 && rank <= 5);
		rankObject6.SetActive(rank == 6);
		rankObject7.SetActive(rank == 7);

		Color borderColor = getBorderColor();
		Color headerColor = getHeaderColor();

		bgLeft.color = borderColor;
		bgRight.color = borderColor;
		bgTop.color = borderColor;
		bgBottom.color = borderColor;
		bgHeader.color = headerColor;

		elementSprite.spriteName = string.Format("card_icon_element_{0}", cardElement);
		nameLabel.text = cardName;

		// Example: rank 4 shows pips 0 to 3 and hides 4 to 6.
		for(int x = 0; x < rankObjects.Count; x++)
		{
			rankObjects[x].SetActive(x < rank);
		}

		cardNoLabel.text = string.Format(Localization.Get("0000 General - Number 2"),
		                                 UtilTextFormat.FormatNumber(cardNo));
		imageTexture.loadTexture(string.Format("card_large_{0}", itemID));

		// The level number is wrapped in the chosen color and followed by the default color, so
		// only the number is tinted and the "/max" part is not.
		string colorNewLevel = colorLevel
							+ UtilTextFormat.FormatNumber(level)
							+ utilColor.colorDefault;
		string levelString = string.Format(Localization.Get("0000 General - Value Limit"),
		                                   colorNewLevel,
		                                   UtilTextFormat.FormatNumber(maxLevel));
		levelLabel.text = string.Format(Localization.Get("0000 General - Level"),
		                                levelString);
		nextExpLabel.text = isMax? Localization.Get("0000 General - None"):
									UtilTextFormat.FormatNumber(expNeeded);
		nextExpSprite.fillAmount = fillAmount;
		var playstyleSpriteNames = action.getPlaystyleSpriteName(playstyle);
		// Slots beyond the sprite names returned for the playstyle get the empty sprite.
		for(int x = 0; x < playstyleSprites.Count; x++)
		{
			if(x < playstyleSpriteNames.Count)
			{
				playstyleSprites[x].spriteName = playstyleSpriteNames[x];
			}
			else
			{
				playstyleSprites[x].spriteName = "general_ps_empty";
			}
		}

		durationLabel.text = UtilTextFormat.FormatNumber(duration);
		cooldownLabel.text = UtilTextFormat.FormatNumber(cooldown);
	}
}
