/*
 * Four panels fill the pages of a player profile popup: one season history row, the overview page,
 * the stats page and the trophy page. The overview, stats and trophy panels resolve their user
 * from the owning ProfilePopup. For the SELF type that is the UserSelf singleton; otherwise it is
 * popup.getUser(). Each panel redraws in refresh(), which OnEnable calls so a page is current
 * whenever it is shown. The overview counts injury recovery down once per changed timestamp, the
 * stats page schedules a redraw for the earliest active-card time, and the trophy page groups
 * trophies four to a reusable block. InitFind and TransferUtilLocalizer are context-menu helpers
 * that wire label references by child name and register them with UtilLocalizer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ======================================================================

public class ProfilePopupItemHistory : MonoBehaviour
{
	
	public UILabel seasonLabel;
	public UILabel clubNameLabel;

	///////////////////////////////////////

	public UILabel appsLabel;
	public UILabel yellowCardLabel;
	public UILabel redCardLabel;
	public UILabel goalLabel;
	public UILabel assistLabel;
	public UILabel tackleLabel;
	public UILabel saveLabel;
	public UILabel clnsLabel;
	public UILabel momLabel;
	public UILabel avrLabel;
	
	#region Internal
	
	/// <summary>
	/// Row data supplied through setHistory; while it is null, refresh leaves every label
	/// untouched.
	/// </summary>
	private BaseUser.UserHistory mHistory;
	
	#endregion
	
	#region Methods -- GameObject
	
	// ======================================================================
	
	[ContextMenu("InitFind")]
	public void InitFind()
	{
		// Most stat labels sit under this container child, while season, club and average-rating
		// labels are direct children; a missing child makes Find return null and the GetComponent
		// call throw.
		Transform statsTransform = transform.Find("Container Label Stats");

		seasonLabel 		= transform.Find("Label Season Stats").GetComponent<UILabel>();
		clubNameLabel 		= transform.Find("Label Club Name").GetComponent<UILabel>();
		
		appsLabel 			= statsTransform.Find("Label Stats Apps").GetComponent<UILabel>();
		yellowCardLabel 	= statsTransform.Find("Label Stats Yellow Card").GetComponent<UILabel>();
		redCardLabel		= statsTransform.Find("Label Stats Red Card").GetComponent<UILabel>();
		goalLabel 			= statsTransform.Find("Label Stats Goal").GetComponent<UILabel>();
		assistLabel 		= statsTransform.Find("Label Stats Assist").GetComponent<UILabel>();
		tackleLabel 		= statsTransform.Find("Label Stats Tackle").GetComponent<UILabel>();
		saveLabel 			= statsTransform.Find("Label Stats Save").GetComponent<UILabel>();
		clnsLabel 			= statsTransform.Find("Label Stats Clean Sheet").GetComponent<UILabel>();
		momLabel 			= statsTransform.Find("Label Stats MoM").GetComponent<UILabel>();

		avrLabel  			= transform.Find("Label Stats Average Rating").GetComponent<UILabel>();
	}
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		// Every label is registered with false; the row's texts come from data in refresh, not
		// from fixed keys.
		seasonLabel.registerToUtilLocalizer(false);
		clubNameLabel.registerToUtilLocalizer(false);
		
		appsLabel.registerToUtilLocalizer(false);
		yellowCardLabel.registerToUtilLocalizer(false);
		redCardLabel.registerToUtilLocalizer(false);
		goalLabel.registerToUtilLocalizer(false);
		assistLabel.registerToUtilLocalizer(false);
		tackleLabel.registerToUtilLocalizer(false);
		saveLabel.registerToUtilLocalizer(false);
		clnsLabel.registerToUtilLocalizer(false);
		momLabel.registerToUtilLocalizer(false);
		avrLabel.registerToUtilLocalizer(false);
	}
	
	private void OnEnable()
	{
		// Redrawing on enable means a row whose history was set while inactive shows it as soon as
		// it appears.
		refresh();
	}
	
	// ======================================================================
	
	public void setHistory(BaseUser.UserHistory history)
	{
		// Only stores the history; if the row is already enabled, the caller must call refresh for
		// the labels to change.
		mHistory = history;
	}
	
	public void refresh()
	{
		if (mHistory == null)
		{
			return;
		}
		
		seasonLabel.text = UtilTextFormat.GetSeasonShortString(mHistory.seasonID);
		clubNameLabel.text = mHistory.name;

		// Each stat label gets its text from UtilClub.GetRecordString for one record type of this
		// history.
		appsLabel.text 			= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_APPS);
		yellowCardLabel.text 	= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_YCARDS);
		redCardLabel.text 		= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_RCARDS);
		goalLabel.text 			= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_GOALS);
		assistLabel.text 		= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_ASSISTS);
		tackleLabel.text 		= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_TACKLE);
		saveLabel.text 			= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_CONCEDED);
		clnsLabel.text 			= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_CSHEETS);
		momLabel.text 			= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_MOM);
		avrLabel.text 			= UtilClub.GetRecordString(mHistory, BaseUser.REC_TYPE.REC_AVGRATINGS);
		
		// The average rating is also read as a number so its label color can be picked from the
		// value, while the text above stays the formatted string.
		double valRating = UtilClub.GetRecord(mHistory, BaseUser.REC_TYPE.REC_AVGRATINGS);
		avrLabel.color = UtilColor.GetInstance().getColorRating(valRating);

	}
	
	// ======================================================================
	
	#endregion
		
}

// ======================================================================

public class ProfilePopupOverview : MonoBehaviour
{
	public ProfilePopup popup;
	public AvatarItem avatar;
	public UILabel nameLabel;
	public UILabel levelGenLabel;
	public UILabel fameLabel;
	public UILabel condLabel;
	public List<UISprite> recposSprite;
	public UILabel matchBanLabel;
	public List<GameObject> yellowCardObject;
	public GameObject redCardObject;
	public UITextureSwitcher clubLogoTexture;
	public UILabel clubNameLabel;
	public UILabel clubCompNameLabel;
	public UILabel salaryLabel;
	public UILabel shirtNoLabel;
	public UITextureSwitcher injuryTexture;
	public UILabel diagnoseLabel;
	public UILabel injuryTypeLabel;
	public UILabel effectLabel;
	public UILabel recoveryLabel;
	public UIButton healInjuryButton;
	public GameObject friendIcon;
	public GameObject fbFriendIcon;
	public UIButton addFriendButton;
    public UIButton removeFriendButton;
	public UILabel requestingLabel;

	/// <summary>
	/// Timestamp for which Update last ran the countdown; it starts at 0, so the first frame always
	/// runs it, and later ones run at most once per new timestamp value.
	/// </summary>
	private int lastUpdate;

	// ======================================================================
	
	private void OnEnable()
	{
		refresh();
	}
	
	private void Update()
	{		
		int currentTime = UtilTime.GetCurrentTimestamp();
		
		if( lastUpdate != currentTime ) 
		{
			lastUpdate = currentTime;
			updateInjuryCooldown();
		}
	}
	
	// ======================================================================
	
	public void refresh()
	{
		ProfilePopup.PROFILE_TYPE currType = popup.getType ();

		// All friend widgets start hidden, so at most one of them is switched back on by the
		// branches below, and none on the SELF path.
		friendIcon.SetActive( false );
		fbFriendIcon.SetActive( false );
		removeFriendButton.gameObject.SetActive( false );
        addFriendButton.gameObject.SetActive( false );
        requestingLabel.gameObject.SetActive( false );

		BaseUserOverview user;
		if(currType == ProfilePopup.PROFILE_TYPE.SELF)
		{
			user = UserSelf.GetInstance ();
			// Injury recovery is checked before the injury fields are read below, so an injury
			// that has already ended is not shown as active.
			user.checkInjuryRecovery();

			healInjuryButton.gameObject.SetActive(true);
			// The heal button is visible but disabled and greyed for the local player; it is
			// enabled further down only while an injury is still running.
			healInjuryButton.isEnabled = false;
			healInjuryButton.GetComponent<UIButtonMulti>().UpdateColor( false, true );
		}
		else
		{
			user = popup.getUser();
			
			// With no user loaded the method stops here, leaving every label with whatever it
			// showed before.
			if(user == null)
				return;

			healInjuryButton.gameObject.SetActive(false);
			UserSelf self = UserSelf.GetInstance ();
			// Friend controls appear only for another user, and only while the "friendly" feature
			// is unlocked for the local player.
			if( !user.userID.Equals( self.userID ) && !self.isFeatureLocked( "friendly" ) )
			{
				bool isFriend = self.isFriend( user.userID );
				bool isFbFriend = self.userFriends.facebookFriends.Contains( user.userID );

				friendIcon.SetActive ( isFriend );

				// Friend and Facebook friend shows just the Facebook icon, with no remove button.
				// Friend only shows the remove button. A non-friend shows the requesting label if
				// a request is already sent, otherwise the add button.
				if( isFriend )
				{
					if( isFbFriend ) {
						fbFriendIcon.SetActive( true );
					} else {
						removeFriendButton.gameObject.SetActive( true );
					}
				}
				else
				{
					if( self.isSentReqExists( user.userID ) ) {
						requestingLabel.gameObject.SetActive( true );
					} else {
						addFriendButton.gameObject.SetActive( true );
					}
				}
			}
		}

		avatar.setAvatar(user.avatar);
		avatar.refresh();
		nameLabel.text = user.getFullName();
		levelGenLabel.text = String.Format(Localization.Get("0000 General - Level Gen"), UtilTextFormat.FormatNumber((long) user.level), UtilTextFormat.FormatNumber((long) user.generation));
		fameLabel.text = UtilTextFormat.FormatNumber((long) user.reputation);
		condLabel.text = String.Format(Localization.Get("0000 General - Condition"), UtilTextFormat.FormatNumber((long) user.condition));
		condLabel.color = UtilColor.GetInstance().getColorCondition(user.condition);

		// Rec pos
		for(int i = 0; i < recposSprite.Count; i++) {
			// One sprite per recommended position; for example, 3 sprites and 2 positions show the
			// first two and hide the third, with sprite names built from the lowercased position.
			if(i < user.recPos.Count) {
				recposSprite[i].gameObject.SetActive(true);
				recposSprite[i].spriteName = string.Format("general_icon_pos_{0}", user.recPos[i].ToLower());
			} else {
				recposSprite[i].gameObject.SetActive(false);
			}
		}
		
		// Card status
		if(user.compCards.ban > 0) {		
			string tempString = Localization.Get("0001 Match Ban");
			matchBanLabel.gameObject.SetActive(true);
			matchBanLabel.text = String.Format(tempString, UtilTextFormat.FormatNumber((long) user.compCards.ban));
		} else {
			matchBanLabel.gameObject.SetActive(false);
		}
		
		for(int index = 0; index < yellowCardObject.Count; index++) {		
			// Lights the first compCards.yellow objects; with 2 objects and yellow = 1, the first
			// is on and the second off, and any count above the list size lights them all.
			if(index < user.compCards.yellow) {
				yellowCardObject[index].SetActive(true);
			} else {
				yellowCardObject[index].SetActive(false);
			}
		}
		
		if(user.compCards.red > 0 ) {
			redCardObject.SetActive(true);
		} else {
			redCardObject.SetActive(false);
		}
		

		// Club
		if( string.IsNullOrEmpty( user.clubDetails.clubID ) ) {
			clubLogoTexture.loadTexture( "logo_FreeAgent" );
			clubNameLabel.text = Localization.Get("0000 General - None");
			clubCompNameLabel.text = Localization.Get("0000 General - None");
			salaryLabel.text = Localization.Get("0000 General - None");
			shirtNoLabel.text = Localization.Get("0000 General - None");
		} else {
			clubLogoTexture.loadTexture( UtilClub.GetClubLogo( user.clubDetails.clubID ) );
			clubNameLabel.text = user.clubDetails.name;
			clubCompNameLabel.text = user.clubDetails.compFullname;
			salaryLabel.text = UtilTextFormat.FormatNumber((long) user.clubDetails.salary);
			shirtNoLabel.text = UtilTextFormat.FormatNumber((long) user.clubDetails.number);
		}
		
		// Injury status
		int currTime = UtilTime.GetCurrentTimestamp();
		// The icon and diagnosis follow the injury type even when no injury is active; only the
		// fields below depend on the state check.
		injuryTexture.loadTexture(UtilGeneral.GetInjuryIconName(user.injury.type));
		diagnoseLabel.text = Localization.Get( string.Format( "0000 Injury Type {0}", user.injury.type ) );
		
		// The injury counts as inactive when state is -1 or the recovery timestamp has already
		// passed; either way the countdown label is hidden.
		if( user.injury.state == -1 || user.injury.recovery <= currTime )
		{
			recoveryLabel.gameObject.SetActive(false);
			injuryTypeLabel.text = Localization.Get("0000 General - None");
			effectLabel.text = Localization.Get("0000 General - None");
		}
		else
		{
			string tempEffectString = Localization.Get("0001 Max Condition");
			// A state of 7 or more appends the hospitalized text to the max-condition format
			// string before it is filled with getMaxCondition().
			if( user.injury.state >= 7 )
				tempEffectString += Localization.Get("0001 Hospitalized");
			string tempRecover = Localization.Get("0001 Recover In");
			int remainTime = user.injury.recovery - currTime;

			recoveryLabel.gameObject.SetActive(true);
			recoveryLabel.text = String.Format(tempRecover, UtilTime.GetFormattedTimeLeft(remainTime, UtilTime.TimeFormat.HOURMINUTESECONDS));
			injuryTypeLabel.text = Localization.Get( string.Format( "0000 Injury State {0}", user.injury.state ) );
			effectLabel.text = String.Format(tempEffectString, user.getMaxCondition());
			
			if( currType == ProfilePopup.PROFILE_TYPE.SELF )
			{
				// Only the local player's own active injury enables the heal button that opens the
				// recovery popup.
				healInjuryButton.isEnabled = true;
				healInjuryButton.GetComponent<UIButtonMulti>().UpdateColor( true, true );
			}
		}
	}
	
	/// <summary>
	/// Runs from Update once per new timestamp and only rewrites the countdown text; the full
	/// refresh happens when the recovery time is reached.
	/// </summary>
	private void updateInjuryCooldown()
	{
		ProfilePopup.PROFILE_TYPE currType = popup.getType ();

		BaseUserOverview user;
		if(currType == ProfilePopup.PROFILE_TYPE.SELF)
		{
			user = UserSelf.GetInstance ();
		}
		else
		{
			user = popup.getUser();
			
			if(user == null)
				return;
		}
		
		// No injury means nothing to count down, which is the usual case once recovery has cleared
		// it.
		if(user.injury.state == -1)
			return;
		
		int tempRemainTime = user.injury.recovery - UtilTime.GetCurrentTimestamp();
		if(tempRemainTime > 0) {
			string tempRecover = Localization.Get("0001 Recover In");
			recoveryLabel.text = String.Format(tempRecover, UtilTime.GetFormattedTimeLeft(tempRemainTime, UtilTime.TimeFormat.HOURMINUTESECONDS));
		} else {
			// Clears the injury on the user object itself (the shared singleton on the SELF path),
			// then refresh redraws the page as uninjured and leaves the heal button disabled.
			user.injury.state = -1;
			user.injury.type = -1;
			user.injury.recovery = 0;
			refresh();
		}
	}
	
	public void showRefillInjury()
	{
		// A null callback makes PopupRecovery fall back to refreshing the footer and home
		// animation once the refill completes; the profile popup is hidden right away.
		PopupRecovery.ShowPopupRefill (PopupRecovery.RecoverType.REFILL_INJURY, null);	
		popup.hide ();
	}
	
	public void addFriendAction()
	{
		// Uses popup.getUser(), so this is only meaningful on another user's profile, where the
		// add button is shown.
		FriendGetter.GetInstance().doSendRequest(popup.getUser ().userID);
	}

    public void removeFriendAction()
    {
        BaseUserOverview user = popup.getUser();

        FriendGetter.GetInstance().unfriendConfirmation(user.userID, user.getFullName());
    }

	// ======================================================================
	
}

// ======================================================================

public class ProfilePopupStats : MonoBehaviour
{
	public ProfilePopup popup;
	public List<GameObject> statsList;
	public UIGrid containerCard;
	public UIGrid containerEquip;

	public UILabel[] statTitleLabelList;
	public UILabel[] statCurrLabelList;
	public UILabel[] statCapLabelList;
	public UISprite[] statCurrSpriteList;
	public UISprite[] statCapSpriteList;
	#region Internal
	
	private List<SkillCardDetailMedium> cardsList;
	private List<EquipmentDetailMedium> equipList;

	/// <summary>
	/// int.MaxValue means no redraw is scheduled; adjustInfo lowers it to the earliest activeTime
	/// of an active card, and Update refreshes once that time is reached.
	/// </summary>
	private int nextUpdate = int.MaxValue;
	
	#endregion
	
	#region Methods -- GameObject
	
	// ======================================================================

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		// Twelve rows must match both the statsList entries and the 12 stats drawn in adjustInfo;
		// fewer than 12 entries in statsList throws here.
		int length = 12;
		statTitleLabelList = new UILabel[length];
		statCurrLabelList = new UILabel[length];
		statCapLabelList = new UILabel[length];
		statCurrSpriteList = new UISprite[length];
		statCapSpriteList = new UISprite[length];
		
		for(int i = 0; i < length; i++) {
			Transform barTransform = statsList[i].transform.Find("Bar Stats");
			
			statTitleLabelList[i] = statsList[i].transform.Find("Label Stats Title").GetComponent<UILabel>();
			statCurrLabelList[i] = statsList[i].transform.Find("Label Stats Current").GetComponent<UILabel>();
			statCapLabelList[i] = statsList[i].transform.Find("Label Stats Cap").GetComponent<UILabel>();
			statCurrSpriteList[i] = barTransform.Find("Foreground Stats").GetComponent<UISprite>();
			statCapSpriteList[i] = barTransform.Find("Foreground Cap").GetComponent<UISprite>();
		}
	}
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		foreach(UILabel statTitle in statTitleLabelList)
			statTitle.registerToUtilLocalizer(false);
		
		foreach(UILabel statCurr in statCurrLabelList)
			statCurr.registerToUtilLocalizer(false);
		
		foreach(UILabel statCap in statCapLabelList)
			statCap.registerToUtilLocalizer(false);
	}
	
	private void Awake()
	{
		cardsList = new List<SkillCardDetailMedium> ();
		equipList = new List<EquipmentDetailMedium> ();

		// Six card blocks and six equipment blocks are built once, at 0.75 scale and on their
		// grid's layer; equipment block i gets the icon for category index i, and the later
		// refreshes only reuse them.
		Vector3 scaleContent = new Vector3 (0.75f, 0.75f, 1f);
		
		for (int i = 0; i < 6; i++)
		{
			GameObject objCard = (GameObject) Instantiate (Resources.Load( "00 Prefab/Item/Block Item Card Medium" ));
			GameObject objEquip = (GameObject) Instantiate (Resources.Load( "00 Prefab/Item/Block Item Equip Medium" ));
	
			SkillCardDetailMedium cardDraggable = objCard.GetComponent<SkillCardDetailMedium>();
			EquipmentDetailMedium equipmentDraggable = objEquip.GetComponent<EquipmentDetailMedium>();
			
			UtilGeneral.SetLayer(cardDraggable.transform, containerCard.gameObject.layer);
			cardDraggable.transform.parent = containerCard.transform;
			cardDraggable.transform.localRotation = Quaternion.identity;
			cardDraggable.transform.localScale = scaleContent;
			
			UtilGeneral.SetLayer(equipmentDraggable.transform, containerEquip.gameObject.layer);
			equipmentDraggable.transform.parent = containerEquip.transform;
			equipmentDraggable.transform.localRotation = Quaternion.identity;
			equipmentDraggable.transform.localScale = scaleContent;

			equipmentDraggable.setIconEquipment( UtilGeneral.GetIconEquipment(i) );
			
			cardsList.Add (cardDraggable);
			equipList.Add (equipmentDraggable);
		}
		
		containerCard.Reposition ();
		containerEquip.Reposition ();
	}
	
	private void OnEnable()
	{
		refresh();
	}
	
	// ======================================================================

	private void Update()
	{
		if( nextUpdate < int.MaxValue )
		{
			int currTime = UtilTime.GetCurrentTimestamp();
			if( currTime >= nextUpdate )
			{
				// Cleared before refresh so adjustInfo can schedule the next card expiry from
				// scratch instead of keeping the time just reached.
				nextUpdate = int.MaxValue;
				refresh();
			}
		}
	}

	private void adjustInfo ()
	{
		ProfilePopup.PROFILE_TYPE currType = popup.getType ();

		string[] allStats = BaseStats.StatString;

		BaseUserOverview currUser;
		if(currType == ProfilePopup.PROFILE_TYPE.SELF)
		{
			currUser = UserSelf.GetInstance ();
		}
		else
		{
			currUser = popup.getUser();
			
			if(currUser == null)
				return;
		}

		// Regeneration and card slot state are brought up to date before stats and slots are read,
		// so the page does not show stale values.
		currUser.checkEnergyCondRegen();
		currUser.checkCardSlots();

		BaseStats baseStats = currUser.getBaseStats ();
		BaseStats totalStats = currUser.getTotalStats(false);
		int currCap = currUser.getBaseStatsLimit ();

		// gather active stat boost cards
		List<BaseUser.UserCardSlotsDetail> activeCard = new List<BaseUser.UserCardSlotsDetail>();
		for(int i = 0; i < currUser.cardSlots.Count; i++) {
			if(currUser.cardSlots[i].active) {
				nextUpdate = Mathf.Min( nextUpdate, currUser.cardSlots[i].details.activeTime );
				activeCard.Add(currUser.cardSlots[i].details);
			}
		}

		int index;
		for(index = 0; index < cardsList.Count; index++)
		{
			SkillCardDetailMedium card = cardsList[index];

			if(index < activeCard.Count)
			{
				// activated
				card.setCard(activeCard[index]);
			}
			else
			{
				// search for available slot
				if(currUser.cardSlots[index].available == true)
				{
					card.setCardNull();
				}
				else
				{
					card.setType(SkillCardDetailMedium.CardDetailType.Locked);
				}
			}
			card.refresh();
		}

		string[] catList = EquipmentAction.CategoryList;
		for(int i = 0; i < catList.Length; i++)
		{
			string equipmentCategory = catList[i];
			// Equipment is looked up by category name; a null entry shows an empty block.
			// CategoryList must not be longer than the six blocks.
			if(currUser.equipments[equipmentCategory] != null)
			{
				BaseUser.UserEquipped equip = currUser.equipments[equipmentCategory];
				equipList[i].setEquipment(equip);
			}
			else
			{
				equipList[i].setEquipmentNull();
			}

			equipList[i].refresh();
		}
		
		UtilColor colorUtil = UtilColor.GetInstance();
		for(int i = 0; i < 12; i++) {
			UILabel titleLabel = statTitleLabelList[i];
			UILabel currLabel = statCurrLabelList[i];
			UILabel capLabel = statCapLabelList[i];
			UISprite currSprite = statCurrSpriteList[i];
			UISprite capSprite = statCapSpriteList[i];
			
			string stat = allStats[i];
			
			string currColor = "";
			// The color prefix marks a stat raised by cards or equipment above its base, or
			// lowered below it; an equal stat gets no prefix and uses the label's default color.
			if(baseStats[stat] < totalStats[stat]) {
				currColor = colorUtil.colorStatBoosted;
			} else if(baseStats[stat] > totalStats[stat]) {
				currColor = colorUtil.colorStatReduced;
			}
			
			// Bars scale against 300: a total of 150 fills 0.5 and a cap of 240 fills 0.8; only
			// the current bar is clamped to 0–1 here.
			float currFill = Mathf.Clamp(totalStats[stat] / 300f, 0f, 1f);
			float capFill = currCap / 300f;
			
			titleLabel.text = stat.ToUpper();
			currLabel.text = currColor + UtilTextFormat.FormatNumber((long) totalStats[stat]);
			// The limit format receives an empty first argument and the cap as the second, so only
			// the cap number is shown.
			capLabel.text = String.Format(Localization.Get("0000 General - Value Limit"), "", UtilTextFormat.FormatNumber((long) currCap));
			currSprite.fillAmount = currFill;
			capSprite.fillAmount = capFill;
		}
	}
	
	// Exposed
	public void refresh()
	{
		adjustInfo ();
	}
	
	// ======================================================================
	
	#endregion
	
}

// ======================================================================

public class ProfilePopupTrophy : MonoBehaviour
{	
	#region Comfig
	/// <summary>
	/// Vertical spacing between trophy blocks; block i is placed at y = -140 * i inside the
	/// container.
	/// </summary>
	private const int ITEM_HEIGHT				= 140;
	#endregion
	
	#region Inspector
	public ProfilePopup popup;

	public GameObject trophyInfoObject;
	public UITextureSwitcher compLogoTexture;
	public UILabel statusLabel;
	public UILabel compLabel;
	public UILabel seasonLabel;
	public UILabel targetLabel;
	public UILabel nameLabel;
	public UILabel dateLabel;
	public UILabel contentLabel;
	
	public UIScrollView scrollView;
	public UIWidget itemContainer;

	#endregion
	#region Internal
	private List<ClubItemTrophy> itemBlocks;

	private void Awake()
	{
		itemBlocks = new List<ClubItemTrophy>();
	}
	#endregion
	
	#region Methods -- GameObject
	private void OnEnable()
	{
		refresh();
	}
	
	private void adjustTrophies()
	{
		ProfilePopup.PROFILE_TYPE currType = popup.getType ();

		BaseUserOverview currUser;
		if(currType == ProfilePopup.PROFILE_TYPE.SELF)
		{
			currUser = UserSelf.GetInstance ();
		}
		else
		{
			currUser = popup.getUser();
			
			if(currUser == null)
				return;
		}

		List<BaseUser.UserTrophy> trophyList = currUser.trophies;
		
		// initialize block
		int itemBlockNeeded = Mathf.CeilToInt((float) trophyList.Count / 4);
		// Blocks are only ever added, never destroyed; blocks left over from a longer earlier list
		// are reused or hidden below.
		for(int i = itemBlocks.Count; i < itemBlockNeeded; i++) {
			Vector3 position = new Vector3(0, -(ITEM_HEIGHT * i), 0);
			ClubItemTrophy newBlock = UtilGeneral.ShowPrefab ("00 Prefab/Block Content/Block Trophy", itemContainer.transform, position).GetComponent<ClubItemTrophy>();

			itemBlocks.Add(newBlock);
		}
		
		// refresh each trophy
		for (int i = 0; i < itemBlockNeeded; i++)
		{
			int startIndex = i * 4;
			// The last block takes whatever remains: with 9 trophies, block 2 starts at 8 and gets
			// min(1, 4) = 1.
			int amount = Mathf.Min(trophyList.Count - startIndex, 4);
			
			itemBlocks[i].gameObject.SetActive(true);
			itemBlocks[i].setTrophyData(trophyList.GetRange(startIndex, amount).ToArray());
			// Choosing a trophy in any block calls onTrophyChoose, which fills the info panel.
			itemBlocks[i].setToggleSelect(onTrophyChoose);
			itemBlocks[i].refresh();
		}

		// hide unused item blocks
		for (int i = itemBlockNeeded; i < itemBlocks.Count; i++)
		{
			itemBlocks[i].gameObject.SetActive(false);
		}

		// Reset trophy info panel
		trophyInfoObject.SetActive(false);
		contentLabel.text = string.Format(Localization.Get("1101 Trophy - Label Title"), currUser.getFullName());

		// The scroll view is reset and its scrollbars updated after blocks were added or hidden,
		// since the content height may have changed.
		scrollView.ResetPosition ();
		scrollView.UpdateScrollbars(true);
	}
	
	// ======================================================================

	private void onTrophyChoose ( BaseClubTrophy trophy )
	{
		ProfilePopup.PROFILE_TYPE currType = popup.getType ();
		
		BaseUserOverview currUser;
		if(currType == ProfilePopup.PROFILE_TYPE.SELF)
		{
			currUser = UserSelf.GetInstance ();
		}
		else
		{
			currUser = popup.getUser();
			
			if(currUser == null)
				return;
		}

		trophyInfoObject.SetActive(true);
		compLogoTexture.loadTexture(UtilCompetition.GetCompBanner( trophy.compID ));
		statusLabel.text = Localization.Get( trophy.name );
		compLabel.text = trophy.compFullname;
		seasonLabel.text = UtilTextFormat.GetSeasonString( trophy.seasonID );
		targetLabel.text = Localization.Get("1101 Trophy - Label Player Desc");
		nameLabel.text = currUser.getFullName();
		dateLabel.text = UtilTime.GetFormattedLocalTime(trophy.stamp, UtilTime.TimeFormat.DAY_DATE_MONTH_YEAR);
	}

	// Exposed
	public void refresh()
	{
		adjustTrophies();
	}
	#endregion
}

// ======================================================================
