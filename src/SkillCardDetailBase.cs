/*
 * Holds one card's display data in a CardData snapshot and fills it from four sources: a
 * BaseUserSelf.UserCard, an active slot entry, a bare BaseSystemCard, or a system card with a
 * caller-chosen level and stats. Each setCard overload replaces the whole snapshot with a new
 * object, so subclasses call the base overload first and then redraw from `card`. The three color
 * getters look up the card's element in UtilColor tables and fall back to white with a warning, so
 * they need a card to be set first.
 */
using UnityEngine;

[System.Serializable]
public class SkillCardDetailBase : MonoBehaviour
{
	/// <summary>
	/// Card-type codes stored in CardData.cardType; every setCard overload shown sets CARD_USER,
	/// and the large view computes its experience-bar fill only for that type.
	/// </summary>
	public const int CARD_USER = 0;
	public const int CARD_ACTIVE = 1;
	public const int CARD_SYSTEM = 2;

	/// <summary>
	/// Flat snapshot that the views read from; fields not set by an overload keep their defaults,
	/// so the two system-card overloads leave uidx null and activeTime and availTime at 0.
	/// </summary>
	public class CardData
	{
		public int cardType;

		public string itemID;
		public string element;
		public string name;
		public int cardNo;
		public int rank;
		public int level;
		public int experience;
		public BasePlaystyle playstyle;
		public BaseStats totalStats;
		public int duration;
		public int cooldown;

		public string uidx;
		/// <summary>
		/// activeTime and availTime use int.MinValue to mark "no value" when a source does not
		/// provide them.
		/// </summary>
		public int activeTime;
		public int availTime;
	}

	protected CardData card;

	public virtual void setCardNull()
	{
		// With card null, the subclasses' refresh methods return early, and the color getters
		// cannot be used because they read card.element.
		card = null;
	}

	public virtual void setCard(BaseUserSelf.UserCard userCard)
	{
		// The user card does not carry cardNo, so it comes from the system card with the same
		// itemID; the active-slot lookup only decides activeTime.
		BaseSystemCard sysCard = SystemCard.GetInstance().getCardById(userCard.itemID);

		BaseUser.UserCardSlotsDetail userSlots = UserSelf.GetInstance().getActiveCard(userCard.itemID, userCard.uidx);

		card = new CardData();
		card.cardType = CARD_USER;

		card.itemID = userCard.itemID;
		card.element = userCard.element;
		card.name = userCard.name;
		card.cardNo = sysCard.cardNo;
		card.rank = userCard.rank;
		card.level = userCard.level;
		card.experience = userCard.experience;
		card.playstyle = userCard.playstyle;
		card.totalStats = userCard.totalStats;
		card.duration = userCard.duration;
		card.cooldown = userCard.cooldown;

		card.uidx = userCard.uidx;
		// int.MinValue when the card is not found in an active slot.
		card.activeTime = (userSlots != null)? userSlots.activeTime : int.MinValue;
		card.availTime = userCard.availTime;
	}

	public virtual void setCard(BaseUser.UserCardSlotsDetail activeCard)
	{
		// Static data comes from the system card; only level, effective stats and slot timing come
		// from the slot entry, and duration and cooldown are recomputed for that level.
		BaseSystemCard sysCard = SystemCard.GetInstance().getCardById(activeCard.itemID);

		card = new CardData();
		card.cardType = CARD_USER;

		card.itemID = sysCard.itemID;
		card.element = sysCard.element;
		card.name = sysCard.name;
		card.cardNo = sysCard.cardNo;
		card.rank = sysCard.rank;
		card.level = activeCard.level;
		card.experience = 0;
		card.playstyle = sysCard.playstyle;
		card.totalStats = activeCard.effStats;
		card.duration = sysCard.getDurationFromLevel(activeCard.level);
		card.cooldown = sysCard.getCooldownFromLevel(activeCard.level);

		card.uidx = activeCard.uidx;
		card.activeTime = activeCard.activeTime;
		card.availTime = int.MinValue;
	}

	public virtual void setCard(BaseSystemCard sysCard)
	{
		card = new CardData();
		card.cardType = CARD_USER;

		card.itemID = sysCard.itemID;
		card.element = sysCard.element;
		card.name = sysCard.name;
		card.cardNo = sysCard.cardNo;
		card.rank = sysCard.rank;
		// Level-1 view taken entirely from the system card's base stats, duration and cooldown.
		card.level = 1;
		card.experience = 0;
		card.playstyle = sysCard.playstyle;
		card.totalStats = sysCard.stats;
		card.duration = sysCard.duration;
		card.cooldown = sysCard.cooldown;
	}

	public virtual void setCard(BaseSystemCard sysCard, int level, BaseStats stats)
	{
		// Same as the system-card overload, but level and stats come from the caller and duration
		// and cooldown are recomputed for that level.
		card = new CardData();
		card.cardType = CARD_USER;

		card.itemID = sysCard.itemID;
		card.element = sysCard.element;
		card.name = sysCard.name;
		card.cardNo = sysCard.cardNo;
		card.rank = sysCard.rank;
		card.level = level;
		card.experience = 0;
		card.playstyle = sysCard.playstyle;
		card.totalStats = stats;
		card.duration = sysCard.getDurationFromLevel(level);
		card.cooldown = sysCard.getCooldownFromLevel(level);
	}

	/// <summary>
	/// Needs card to be set. An element missing from colorCardBorder gives Color.white plus a
	/// warning; the header and background getters below follow the same pattern with their own
	/// tables.
	/// </summary>
	public Color getBorderColor()
	{
		Color color = Color.white;

		UtilColor utilColor = UtilColor.GetInstance();

		if(utilColor.colorCardBorder.ContainsKey(card.element))
		{
			color = utilColor.colorCardBorder[card.element];
		}
		else
		{
			Debug.LogWarning("Unknown Card Element: " + card.element);
		}

		return color;
	}

	public Color getHeaderColor()
	{
		Color color = Color.white;

		UtilColor utilColor = UtilColor.GetInstance();
		
		if(utilColor.colorCardHeader.ContainsKey(card.element))
		{
			color = utilColor.colorCardHeader[card.element];
		}
		else
		{
			Debug.LogWarning("Unknown Card Element: " + card.element);
		}
		
		return color;
	}

	public Color getBackgroundColor()
	{
		Color color = Color.white;
		
		UtilColor utilColor = UtilColor.GetInstance();
		
		if(utilColor.colorCardBackground.ContainsKey(card.element))
		{
			color = utilColor.colorCardBackground[card.element];
		}
		else
		{
			Debug.LogWarning("Unknown Card Element: " + card.element);
		}
		
		return color;
	}
}
