/*
 * Lets the player arrange a lineup for a friendly match against a chosen opponent, then save it or
 * start the match. setTarget must be called before the component is enabled, because OnEnable
 * calls adjustBase, which reads the target. On enable, a new setup is built from the stored match
 * setup, and all edits from jersey drops and formation picks go through selectedSetup. Every edit
 * rebuilds the sorted member list, which uses pooled rows, and the pitch jerseys from that setup.
 * saveSetup and doFriendlyMatch write a new setup built from selectedSetup back to the user data.
 * Starting a match checks the lineup and energy and takes the energy first; on completion it
 * stores the match queue, changes submenu and sends an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendMenuFormation : MonoBehaviour
{
    private const int ITEM_HEIGHT = 75;

    public FriendScreen screen;

    public UILabel playerNameLabel;
    public UILabel playerClubLabel;
    public AvatarItem playerAvatar;
    public UITextureSwitcher playerClubLogo;

    public UILabel targetNameLabel;
    public UILabel targetClubLabel;
    public AvatarItem targetAvatar;
    public UITextureSwitcher targetClubLogo;

    public UITextureSwitcher clubLogo;
    public Transform containerItem;
    public List<ClubItemLineup> itemList;

    public UILabel sortLabel;

    public UIButton profileButton;

    public ClubPopupTooltip tooltip;

    public UILabel formationLabel;

    public UIButton saveButton;

    public List<JerseyDragDropContainer> jerseyList;

    public GuidingArrow guideInitiate;

    /// <summary>
    /// This is the setup being edited. It is shown and sent in place of the stored matchSetup until
    /// it is saved.
    /// </summary>
    private BaseFormationData selectedSetup;

    private UserSelf user;
    private UtilSort.TYPE_SORT sortType;
    /// <summary>
    /// sortItem cycles through these in this order.
    /// </summary>
    private UtilSort.TYPE_SORT[] sortAvailable;
    private BaseSystemConfig.ConfigProClub confClub;

    private BaseUserFriend target;

    /// <summary>
    /// This is kept across list rebuilds so the chosen member's toggle is switched back on in
    /// adjustList.
    /// </summary>
    private string selectedMemberID;

    private int matchCost;


    private void Awake()
    {
        this.user = UserSelf.GetInstance();
        this.sortType = UtilSort.TYPE_SORT.PLAYER_NAME;
        this.sortAvailable = new UtilSort.TYPE_SORT[]{
            UtilSort.TYPE_SORT.PLAYER_NAME,
            UtilSort.TYPE_SORT.REC_POS,
            UtilSort.TYPE_SORT.SHIRT_NUMBER
        };

        // The club config, and so the formation list offered by showPopupFormation, is read once,
        // for the club the user has at Awake.
        this.confClub = UtilClub.GetConfClub(user.clubDetails.clubID);

        this.matchCost = SystemConfig.GetInstance().config.confFriends.matchCost;
    }

    private void OnEnable()
    {
        screen.playMatchCostLabel.text = UtilTextFormat.FormatNumber(matchCost);
        // Save stays disabled until a drop or formation pick changes the setup.
        this.saveButton.isEnabled = false;

        this.selectedSetup = new BaseFormationData(user.userFriends.matchSetup);

        this.adjustBase();
        this.adjustContent(true);

        // The guide arrow shows only at guide step 1, and onDoMatchComplete hides it and moves the
        // step to 2.
        guideInitiate.gameObject.SetActive(screen.guideStep == 1);
    }

    public void setTarget(BaseUserFriend targetData)
    {
        this.target = targetData;
    }

    private void adjustBase()
    {
        this.playerNameLabel.text = user.getFullName();
        this.playerClubLabel.text = user.clubDetails.name;
        this.playerAvatar.setAvatar(user.avatar);
        this.playerAvatar.refresh();
        this.playerClubLogo.loadTexture(UtilClub.GetClubLogo(user.clubDetails.clubID));

        this.targetNameLabel.text = target.getFullName();
        this.targetClubLabel.text = target.clubDetails.name;
        this.targetAvatar.setAvatar(target.avatar);
        this.targetAvatar.refresh();
        this.targetClubLogo.loadTexture(UtilClub.GetClubLogo(target.clubDetails.clubID));
    }

    private void adjustContent(bool resetPosition)
    {
        this.adjustList(resetPosition);
        this.adjustDetails();
    }

    private void adjustList(bool resetPosition)
    {
        // adjustSort runs first, so the rows read clubData.members after SortClubMember has been
        // applied with the current sort type.
        this.adjustSort();

        this.clubLogo.loadTexture(UtilClub.GetClubLogo(user.clubDetails.clubID));

        this.profileButton.isEnabled = false;
        this.profileButton.GetComponent<UIButtonMulti>().UpdateColor(false);

        // Injury data is updated before the drag-eligibility check further down reads
        // injury.state.
        user.updateMemberInjury();

        BaseClubData clubData = user.clubData;

        string[] roleStrings = UtilCompetition.GetRoleStrings(selectedSetup.formation);

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].toggle.optionCanBeNone = true;
            itemList[i].toggle.value = false;
            itemList[i].toggle.optionCanBeNone = false;
        }

        // New rows are cloned from itemList[0], so the pool needs at least one row to start with.
        for (int i = itemList.Count; i < clubData.numMembers; i++)
        {
            ClubItemLineup item = UtilGeneral.ShowPrefab(itemList[0].gameObject, containerItem).GetComponent<ClubItemLineup>();
            itemList.Add(item);
        }

        for (int i = 0; i < clubData.numMembers; i++)
        {
            ClubItemLineup item = itemList[i];

            item.gameObject.SetActive(true);

            BaseClubData.ClubJerseyColor jerseyColor = clubData.jerseyColors.home;
            string memberId = clubData.members[i];

            int shirtNumber = clubData.shirtNumbers[memberId];
            BaseUserClub memberData = clubData.memberData[memberId];

            // index is the member's lineup slot, or -1 when the member is not in the lineup. A
            // slot beyond the formation's role strings also gets no role.
            int index = selectedSetup.lineup.IndexOf(memberId);
            string roleString = string.Empty;
            if (index >= 0 && index < roleStrings.Length)
            {
                roleString = roleStrings[index];
            }

            // Slots 0 and 11 use the away colours. adjustDetails applies the same rule to the
            // pitch jerseys.
            if (index == 0 || index == 11)
            {
                // goalkeeper
                jerseyColor = clubData.jerseyColors.away;
            }

            item.transform.localPosition = new Vector3(0, i * -ITEM_HEIGHT);
            item.setPlayerData(memberData, shirtNumber, roleString, jerseyColor);
            item.setOnPress(this.onJerseyPress);
            item.setOnRelease(this.onJerseyRelease);
            item.setOnDrag(this.onJerseyDrag);
            item.setOnDrop(this.onJerseyDrop);
            item.refresh();

            // selectedMemberID was set by onItemSelect, so the selection survives the toggle reset
            // above.
            if (memberId.Equals(selectedMemberID))
            {
                item.toggle.value = true;
            }

            BaseSystemConfig.ConfigInjury conf = SystemConfig.GetInstance().config.confInjury;
            // A member can be dragged only if their injury state is below the lineup ban state and
            // they have no competition ban. With a ban state of 2, a member at state 1 with ban 0
            // is draggable, but one at state 2 is not.
            bool eligible = memberData.injury.state < conf.banStateLineup && memberData.compCards.ban == 0;
            item.jersey.GetComponent<JerseyDragDropItem>().dragEnabled = eligible;
        }

        for (int i = clubData.numMembers; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        // Drops and formation changes pass false, so the scroll position stays where it was while
        // editing.
        if (resetPosition == true)
        {
            this.containerItem.parent.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    private void adjustDetails()
    {
        BaseClubData clubData = user.clubData;

        string formation = selectedSetup.formation;

        this.formationLabel.text = formation;

        Vector3[] positions = UtilCompetition.GetFormationPosition(formation);
        string[] roles = UtilCompetition.GetRoleStrings(formation);

        // Every jersey container is visited and reads lineup[i], so the lineup must have at least
        // as many slots as jerseyList. Containers beyond the formation's positions keep their old
        // position.
        for (int i = 0; i < jerseyList.Count; i++)
        {
            ClubItemJersey jersey = jerseyList[i].GetComponent<ClubItemJersey>();
            if (i < positions.Length)
            {
                jerseyList[i].transform.localPosition = positions[i];
            }

            string memberId = selectedSetup.lineup[i];
            if (!string.IsNullOrEmpty(memberId))
            {
                BaseClubData.ClubJerseyColor jerseyColor = (i == 0 || i == 11) ? clubData.jerseyColors.away : clubData.jerseyColors.home;
                int number = clubData.shirtNumbers[memberId];
                string role = roles[i];
                // Any injury state above -1 shows the injury marker on the pitch jersey.
                bool hasInjury = clubData.memberData[memberId].injury.state > -1;

                jersey.setJerseyData(jerseyColor.shirts, jerseyColor.number, number, role, hasInjury);
                jersey.refresh();
            }
            else
            {
                jersey.hideJersey();
            }
        }
    }

    private void adjustSort()
    {
        BaseClubData clubData = user.clubData;

        switch (sortType)
        {
            case UtilSort.TYPE_SORT.PLAYER_NAME:
                this.sortLabel.text = Localization.Get("1101 Sort - Player Name");
                break;
            case UtilSort.TYPE_SORT.REC_POS:
                this.sortLabel.text = Localization.Get("1101 Sort - Rec Pos");
                break;
            case UtilSort.TYPE_SORT.SHIRT_NUMBER:
                this.sortLabel.text = Localization.Get("1101 Sort - Shirt Number");
                break;
        }

        // Sorting happens after the label is set. The order it gives is used by the row loop in
        // adjustList.
        UtilSort.SortClubMember(clubData, sortType);
    }

    #region JERSEY
    /// <summary>
    /// The tooltip opens on press and is hidden again on release and on drop.
    /// </summary>
    private void onJerseyPress(ClubItemLineup clubItemLineup)
    {
        string memberId = clubItemLineup.memberID;
        BaseUserClub memberData = user.clubData.memberData[memberId];

        int number = user.clubData.shirtNumbers[memberId];

        this.tooltip.show(memberData, number);
    }

    private void onJerseyRelease(ClubItemLineup clubItemLineup)
    {
        this.tooltip.hide();
    }

    private void onJerseyDrag(ClubItemLineup clubItemLineup)
    {

    }

    /// <summary>
    /// Dropping on a container empties the member's old slot and puts them in the container's slot,
    /// replacing whoever was there. With lineup [a, b], dropping b on slot 0 gives [b, ""], and a
    /// leaves the lineup. Dropping on nothing just takes the member out.
    /// </summary>
    private void onJerseyDrop(ClubItemLineup item, JerseyDragDropContainer dropon)
    {
        bool valueChanged = false;

        string memberId = item.memberID;
        List<string> lineup = selectedSetup.lineup;

        if (dropon != null)
        {
            int index = jerseyList.IndexOf(dropon);

            // Only containers whose position falls inside the lineup's slot count take a member.
            if (index < lineup.Count)
            {
                int memberIndex = lineup.IndexOf(memberId);
                if (memberIndex != -1)
                {
                    lineup[memberIndex] = string.Empty;
                }

                lineup[index] = memberId;

                valueChanged = true;
            }
        }
        else
        {
            // drop on nothing
            int memberIndex = lineup.IndexOf(memberId);
            if (memberIndex != -1)
            {
                lineup[memberIndex] = string.Empty;
                valueChanged = true;
            }
        }

        this.tooltip.hide();

        // Save is enabled only when the lineup really changed, but the view is rebuilt either way
        // without moving the scroll.
        if (valueChanged == true)
        {
            this.saveButton.isEnabled = true;
        }

        this.adjustContent(false);
    }
    #endregion

    #region ACTION

    public void sortItem()
    {
        // From REC_POS at index 1, (1 + 1) % 3 gives SHIRT_NUMBER, and from SHIRT_NUMBER it wraps
        // back to PLAYER_NAME.
        int index = UtilGeneral.GetArrayIndex(sortAvailable, sortType);
        index = (index + 1) % sortAvailable.Length;
        this.sortType = sortAvailable[index];

        this.adjustList(true);
    }

    public void onItemSelect()
    {
        if (UIToggle.current.value == true)
        {
            selectedMemberID = UIToggle.current.GetComponent<ClubItemLineup>().memberID;

            this.profileButton.isEnabled = true;
            this.profileButton.GetComponent<UIButtonMulti>().UpdateColor(true);
        }
    }

    public void viewPlayerDetail()
    {
        if (!string.IsNullOrEmpty(selectedMemberID))
        {
            UserDataGetter.GetInstance().viewOtherProfile(selectedMemberID);
        }
    }

    public void viewTargetDetail()
    {
        // An NPC opponent's formation is shown with no server request, while a real player's setup
        // is fetched first and shown by the callback.
        if (target.isNPC)
        {
            screen.popupSetup.showNPCFormation();
        }
        else
        {
            FriendGetter.GetInstance().getSetupDetail(target.userID, screen.popupSetup.showFormation);
        }
    }

    public void showPopupFormation()
    {
        // The current formation's index is passed as the starting choice, and the pick comes back
        // through setFormation.
        screen.popupFormation.show(confClub.formations, confClub.formations.IndexOf(selectedSetup.formation), this.setFormation);
    }

    private void setFormation(int selectedIndex)
    {
        string formation = confClub.formations[selectedIndex];

        // Only the formation changes; the players keep their slots, and adjustDetails gives them
        // the new formation's positions and roles.
        this.selectedSetup.formation = formation;

        this.saveButton.isEnabled = true;

        this.adjustContent(false);
    }

    /// <summary>
    /// Returns true when every slot is null or empty, and also when the lineup has no slots.
    /// </summary>
    public bool isLineupEmpty()
    {
        foreach (string member in selectedSetup.lineup)
        {
            if (!string.IsNullOrEmpty(member))
            {
                return false;
            }
        }

        return true;
    }

    public void saveSetup()
    {
        // A setup is saved only if at least one player is placed.
        if (this.isLineupEmpty())
        {
            GameObject newItem = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation");
            GeneralPopupConfirmation popup = newItem.GetComponent<GeneralPopupConfirmation>();
            popup.activateLayoutAccept("Invalid Formation", "Formation can't be saved, Please Set your line-up with at least 1 player on the formation", null);
            popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
        }
        else
        {
            this.saveButton.isEnabled = false;

            // The user's stored setup is replaced before the setup is sent to the server.
            user.userFriends.matchSetup = new BaseFormationData(selectedSetup);

            FriendRequestHandler.SaveFriendlySetup(selectedSetup);
        }
    }

    /// <summary>
    /// The lineup is checked before energy. With a match cost of 5 and energy of 3, the cost popup
    /// shows 5 against 3.
    /// </summary>
    public void doFriendlyMatch()
    {
        if (this.isLineupEmpty())
        {
            GameObject newItem = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation");
            GeneralPopupConfirmation popup = newItem.GetComponent<GeneralPopupConfirmation>();
            popup.activateLayoutAccept("Invalid Formation", "Friendly can't be played, Please Set your line-up with at least 1 player on the formation", null);
            popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
        }
        else if (user.energy < matchCost)
        {
            GameObject popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough");
            GeneralPopupCostNotEnough popupScript = popup.GetComponent<GeneralPopupCostNotEnough>();

            popupScript.setDataGeneral(GeneralPopupCostNotEnough.CostType.Energy, this.matchCost, user.energy);
        }
        else
        {
            this.saveButton.isEnabled = false;

            // The setup, the match counter and the energy are all changed locally before the
            // request is sent, without waiting for the result.
            user.userFriends.matchSetup = new BaseFormationData(selectedSetup);
            user.userFriends.matchCounter++;
            user.modifyEnergy(-matchCost);

            FriendRequestHandler.DoFriendlyMatch(target.userID, selectedSetup, this.onDoMatchComplete);
        }
    }

    private void onDoMatchComplete(string type, Newtonsoft.Json.Linq.JObject data)
    {
        UserPersistence.UserTutorial persData = UserPersistence.GetInstance().tutorial;
        // The tutorial goal for playing a friendly is marked as done whenever a match starts.
        persData.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_DO_FRIENDLY_MATCH);

        if (guideInitiate.gameObject.activeSelf)
        {
            guideInitiate.gameObject.SetActive(false);
            screen.guideStep = 2;
        }

        // The response is read by its "match_queue" and "clubnamedata" keys.
        user.userFriends.matchQueue = data["match_queue"].ToObject<BaseUserSelf.FriendMatchQueue>();
        FriendGetter.GetInstance().syncNameAdditional(data["clubnamedata"]);

        screen.submenuManager.gotoSubMenuLevel(1);
        screen.submenuMain.adjustSubMenuIndicator();

        System.DateTime datetime = UtilTime.GetServerDateTime();
        // The server-time hour (0 to 23) goes into the analytics event as hourRange.
        int hours = datetime.Hour;

        DeltaDNA.GameEvent friendlyInit = new DeltaDNA.GameEvent("friendlyInit");
        // timeEstimate is queueEstimate minus queueStart. For example, 1000 and 940 give 60.
        DeltaDNA.GameEvent trackedEvent = friendlyInit.AddParam("itemName", user.userFriends.matchQueue.matchID)
            .AddParam("timeEstimate", user.userFriends.matchQueue.queueEstimate - user.userFriends.matchQueue.queueStart)
            .AddParam("hourRange", hours);

        UtilAnalytics.TrackCustomEvent(trackedEvent);
    }
    #endregion

}
