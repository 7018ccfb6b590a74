/*
 * Fills a compact profile panel from the UserSelf singleton: avatar, injury marker, club details,
 * level, fame, condition, twelve stat rows and six skill-card slots. Awake builds the six card
 * widgets and sets isInit, and refresh does nothing until that has happened. refresh runs on
 * enable and when the training timer expires. Every frame, updateCardTime redraws the
 * remaining-time bar of each active card, and it calls refresh when any active card's time has
 * passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompactMenuProfile : MonoBehaviour
{
	public AvatarItem userAvatar;
	public UILabel userName;
	public GameObject injuryObject;
	
	public UILabel clubNameLabel;
	public UILabel compNameLabel;
	public UITextureSwitcher clubLogoTexture;
	public UISprite clubJerseySprite;
	public UILabel clubJerseyLabel;

	public UILabel levelGenLabel;
	public UILabel fameLabel;
	public UILabel condLabel;
	
	public UILabel[] statTitleLabelList;
	public UILabel[] statCurrLabelList;
	public UILabel[] statCapLabelList;
	
	public TrainingTimer timer;
	public Transform cardContainer;
	public GameObject[] cardBarBlock;
	public UISprite[] cardBarSprite;

	private List<SkillCardDetailMedium> cardsList;

	private UserSelf user;
	private bool isInit;

	void Awake()
	{
		user = UserSelf.GetInstance();
		
		cardsList = new List<SkillCardDetailMedium>();
		for(int i = 0; i < 6; ++i)
		{
			// The six card widgets are laid out in a row, 134 units apart.
			Vector3 position = new Vector3(134 * i, 0, 0);
			
			SkillCardDetailMedium card = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Medium", cardContainer, position).GetComponent<SkillCardDetailMedium>();
			cardsList.Add(card);
		}
		
		timer.onExpire = refresh;
		
		isInit = true;
	}

	void Update()
	{
		updateCardTime();
	}
	
	void OnEnable()
	{
		refresh();
	}

	private void refresh()
	{
		if(!isInit)
		{
			return;
		}
		
		user.checkEnergyCondRegen();
		user.checkCardSlots();

		userAvatar.setAvatar(user.avatar);
		userAvatar.refresh();
		userName.text = user.getShortName();
		
		// Any injury state above -1 shows the injury marker.
		if(user.injury.state > -1)
		{
			injuryObject.SetActive(true);
		}
		else
		{
			injuryObject.SetActive(false);
		}

		string logoName = string.Empty;
		string compName = string.Empty;
		string clubFullName = string.Empty;
		string clubShirtNumber = string.Empty;
		Color clubColor = Color.white;
		
		// With no club ID, the free-agent logo and localized texts are used, the shirt number
		// stays empty and the jersey stays white.
		if(string.IsNullOrEmpty(user.clubDetails.clubID))
		{
			logoName = "logo_FreeAgent";
			compName = Localization.Get("0000 Compact - No Club");
			clubFullName = Localization.Get("0000 Compact - Join Club");
		}
		else
		{
			logoName = UtilClub.GetClubLogo(user.clubDetails.clubID);
			compName = user.clubDetails.name;
			clubFullName = user.clubDetails.compFullname;
			// Looks up the player's shirt number by user ID in the club's table.
			clubShirtNumber = user.clubData.shirtNumbers[user.userID].ToString();
			clubColor = UtilClub.GetJerseyColor(user.clubData.jerseyColors.home.shirts);
		}
		
		clubNameLabel.text = compName;
		compNameLabel.text = clubFullName;
		clubJerseyLabel.text = clubShirtNumber;
		clubJerseySprite.color = clubColor;
		clubLogoTexture.loadTexture(logoName);
		
		int lvl = user.level;
		int gen = user.generation;
		int rep = user.reputation;
		int cond = user.condition;
		int limit = user.getBaseStatsLimit();

		BaseStats baseStats = user.getBaseStats();
		BaseStats totalStats = user.getTotalStats(false);
		
		List<BaseUser.UserCardSlotsDetail> cardsDetails = new List<BaseUser.UserCardSlotsDetail>();
		// Active slots are packed to the front in order, so display position i does not always
		// match slot i.
		for(int i = 0; i < user.cardSlots.Count; ++i)
		{
			if(user.cardSlots[i].active)
			{
				cardsDetails.Add(user.cardSlots[i].details);
			}
		}

		fameLabel.text = UtilTextFormat.FormatNumber(rep);
		levelGenLabel.text = string.Format(Localization.Get("0000 General - Level Gen"), UtilTextFormat.FormatNumber(lvl), UtilTextFormat.FormatNumber(gen));
		condLabel.text = string.Format(Localization.Get("0000 General - Condition"), UtilTextFormat.FormatNumber(cond));
		condLabel.color = UtilColor.GetInstance().getColorCondition(cond);
		
		UtilColor uColor = UtilColor.GetInstance();
		
		string[] statNames = BaseStats.StatString;
		// Reads twelve entries, so the stat names and all three label arrays need at least twelve
		// items.
		for(int i = 0; i < 12; ++i)
		{
			UILabel statTitleLabel = statTitleLabelList[i];
			UILabel statCurrLabel = statCurrLabelList[i];
			UILabel statCapLabel = statCapLabelList[i];

			var statName = statNames[i];
			string statColor = string.Empty;

			// The colour prefix marks a stat raised above its base value as boosted and a lowered
			// one as reduced. An unchanged stat gets no prefix.
			if(baseStats[statName] < totalStats[statName])
			{
				statColor = uColor.colorStatBoosted;
			}
			else if(baseStats[statName] > totalStats[statName])
			{
				statColor = uColor.colorStatReduced;
			}
			
			statTitleLabel.text = statName.ToUpper();
			statCurrLabel.text = statColor + UtilTextFormat.FormatNumber(totalStats[statName]);
			statCapLabel.text = string.Format(Localization.Get("0000 General - Value Limit"), uColor.colorStatCap, UtilTextFormat.FormatNumber(limit));
		}

		for(int i = 0; i < 6; ++i)
		{
			SkillCardDetailMedium slot = cardsList[i];
			
			if(i < cardsDetails.Count)
			{
				slot.setCard(cardsDetails[i]);
				cardBarBlock[i].SetActive(true);
			}
			else
			{
				// Positions past the active cards use the availability of the slot with the same
				// index to choose between empty and locked.
				if(user.cardSlots[i].available)
				{
					slot.setCardNull();
				}
				else
				{
					slot.setType(SkillCardDetailMedium.CardDetailType.Locked);
				}
				cardBarBlock[i].SetActive(false);
			}
			slot.refresh();
		}
		
		updateCardTime();
	}
	
	private void updateCardTime()
	{
		int unixTime = UtilTime.GetCurrentTimestamp();
		
		for(int i = 0; i < 6; ++i)
		{
			BaseUser.UserCardSlot card = user.cardSlots[i];
			if(card.active)
			{
				// Remaining seconds over 2400 give the bar fill. For example, 1200 seconds left
				// gives 0.5.
				int delta = card.details.activeTime - unixTime;
				if(delta >= 0)
				{
					cardBarSprite[i].fillAmount = delta / 2400f;
				}
				else
				{
					// An expired active card triggers a full refresh, and the loop stops because
					// refresh redraws the bars itself.
					refresh();
					break;
				}
			}
		}
	}
}
