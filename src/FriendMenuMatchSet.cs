/*
 * Drives the friendly-match tab, which shows either a friend picker or the state of a queued
 * match, depending on matchQueue.queueState. OnEnable clears the rewards and the guide arrows,
 * then asks mainScreen to load friends, with refresh as the callback. In picker mode, row 0 of the
 * pooled scroll view is filled by setDefaultData and rows 1..n map to friendList[n - 1]. Selecting
 * a row shows that opponent's friend rewards and enables the footer action. In queue mode the home
 * and away panels are filled. While the state is "QUEUE", Update polls the server through
 * nextMatchCheck until a completed queue arrives, and then refresh redraws. Guide arrows advance
 * with screen.guideStep.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;


public class FriendMenuMatchSet : MonoBehaviour {
    #region CONSTANT

	/// <summary>
	/// Row height in pixels, used both for row positions and for the container height.
	/// </summary>
	private const int ITEM_HEIGHT = 75;

	private const int BOUND_SIZE = 5;
	private const int DEFAULT_WIDGET_HEIGHT = 320;

    #endregion






    #region PUBLIC VARIABLE

	public FriendScreen screen;

    // FRIEND LIST
	public GameObject friendListBlock;
    public UIScrollView contentScroll;
    public Transform friendContainer;
    public List<GameObject> friendPool;

	public FriendScreen mainScreen;
    public UIButton clubButton;
    public UIButton friendButton;
	public UILabel matchCounterLabel;

	// MATCH QUEUE
	public GameObject matchQueueBlock;

	// - HOME
	public UITextureSwitcher clubHomeLogo;
	public AvatarItem playerHomeAvatar;
	public UILabel nameHomeLabel;
	public UILabel levelHomeLabel;
	public UILabel winHomeLabel;
	public UILabel loseHomeLabel;
	public UILabel clubHomeLabel;

	// - AWAY
	public UITextureSwitcher clubAwayLogo;
	public AvatarItem playerAwayAvatar;
	public UILabel nameAwayLabel;
	public UILabel levelAwayLabel;
	public UILabel winAwayLabel;
	public UILabel loseAwayLabel;
	public UILabel clubAwayLabel;

	public UILabel friendListInfoLabel;

	// SHARE
	public GameObject matchCompleteBlock;
	public GameObject matchPrepareBlock;
	public UILabel matchPrepareLabel;

    // REWARD
	public UILabel friendlyRewardLabel;

	/// <summary>
	/// Each reward array is indexed by slot; setGlobalRewards and setFriendRewards always use slots
	/// 0 to 2.
	/// </summary>
	public Transform[] friendRewardContainer;
	public GameObject[] friendDoneBlock;

	public Transform[] globalRewardContainer;
	public UILabel[] globalTaskLabel;
	public UILabel[] globalQuantityLabel;
	public UILabel[] globalProgressLabel;
	public GameObject[] globalDoneBlock;
	public UILabel globalEndLabel;
	public GuidingArrow guideSelect;
	public GuidingArrow guideSetup;
	public GuidingArrow guideWait;

    #endregion






    #region VARIABLE

	/// <summary>
	/// Opponent of the selected row, or null when nothing is selected; the buttons and the footer
	/// action follow it.
	/// </summary>
	private BaseUserFriend currFriendData;

	/// <summary>
	/// Objects created by UtilReward for each slot, kept so the reset methods can destroy them
	/// before new ones are made.
	/// </summary>
	private GameObject[] globalRewardBlock;
	private GameObject[] friendRewardBlock;

	private BaseUserSelf.UserFriends userFriends;

	/// <summary>
	/// Time of the next server check, or -1 when no check is scheduled; Update acts only when it is
	/// not -1.
	/// </summary>
	private int nextMatchCheck;

	private BaseSystemConfig.ConfigFriends confFriends;
	private UtilScrollViewCustom friendListScrollControl;

    #endregion






    #region INIT

	void Awake(){
		// Sized 3 to match the three reward slots.
		globalRewardBlock = new GameObject[3];
		friendRewardBlock = new GameObject[3];
		nextMatchCheck = -1;

		confFriends = SystemConfig.GetInstance().config.confFriends;

		GameObject poolContent;
		int maxCount = 17;
		int i = 0;
		// The first loop hides the existing pool entries; the second clones entry 0 until there
		// are 17.
		for(;i < friendPool.Count;i++) friendPool[i].SetActive(false);
		for(;i < maxCount;i++) {
			poolContent = UtilGeneral.ShowPrefab(friendPool[0],friendContainer);
			poolContent.SetActive(false);
			friendPool.Add(poolContent);
		}
	}
	
	void OnEnable()
	{
		// Both blocks are hidden and the rewards cleared, so nothing stale shows while friends
		// load.
		resetStartData();
		guideSelect.gameObject.SetActive(false);
		guideSetup.gameObject.SetActive(false);
		guideWait.gameObject.SetActive(false);
		// refresh runs only as the load callback; userFriends is unset until then.
		mainScreen.loadFriends(refresh);
	}

	void Update(){
		// When the check is due, nextMatchCheck is reset to -1 before the request, so only one
		// request is sent; onCheckCompleted schedules the next one. Before then, only the
		// countdown is redrawn.
		if(nextMatchCheck != -1){
			int currTime = UtilTime.GetCurrentTimestamp();
			if (currTime >= nextMatchCheck)
			{
				nextMatchCheck = -1;
				FriendRequestHandler.CheckFriendlyMatch(onCheckCompleted);
			}
			else
			{
				updateMatchText(currTime);
			}
		}
	}

	private void updateMatchText(int currTime){
		// Once the estimate has passed, the label reads "Finalizing". Otherwise it shows the time
		// left: an estimate of 5000 at time 4880 shows 120.
		if (currTime >= userFriends.matchQueue.queueEstimate)
		{
			matchPrepareLabel.text = "Finalizing";
		}
		else
		{
			int delta = userFriends.matchQueue.queueEstimate - currTime;
			matchPrepareLabel.text = UtilTime.GetFormattedTimeLeft(delta,UtilTime.TimeFormat.HOURMINUTESECONDS);
		}
	}

	private void onCheckCompleted(string type,JObject data)
	{
		// A complete reply replaces the stored queue with match_queue and refreshes, which redraws
		// the queue view from the new state.
		bool isComplete = (bool)data["complete"];
		if (isComplete)
		{
			BaseUserSelf.FriendMatchQueue queue = data["match_queue"].ToObject<BaseUserSelf.FriendMatchQueue>();
			userFriends.matchQueue = queue;
			refresh();
		}
		else
		{
			int estimate = userFriends.matchQueue.queueEstimate;
			int currTime = UtilTime.GetCurrentTimestamp();
			// After the estimate, the next check comes matchCheckAfter later. Before it, the next
			// check is the earlier of now + matchCheckBefore and the estimate: at time 1000, with
			// matchCheckBefore 60 and estimate 1030, it is 1030.
			if (currTime >= estimate)
			{
				nextMatchCheck = currTime + confFriends.matchCheckAfter;
			}
			else
			{
				nextMatchCheck = Mathf.Min(currTime + confFriends.matchCheckBefore, estimate);
			}
			updateMatchText(currTime);
		}
	}

	public void refresh(){
		userFriends = UserSelf.GetInstance().userFriends;
		// "NONE" selects picker mode; any other state shows the queue view.
		if (userFriends.matchQueue.queueState.Equals("NONE"))
		{
			adjustFriendList();
			// Guide steps 0 and 1 show the select arrow. With a queue active, step 2 shows the
			// wait arrow and moves to step 3.
			if (screen.guideStep == 0 || screen.guideStep == 1)
			{
				guideSelect.gameObject.SetActive(true);
				guideSetup.gameObject.SetActive(false);
				guideWait.gameObject.SetActive(false);
			}
			return;
		}

		adjustMatchQueue();
		if (screen.guideStep == 2)
		{
			guideSelect.gameObject.SetActive(false);
			guideSetup.gameObject.SetActive(false);
			guideWait.gameObject.SetActive(true);
			screen.guideStep = 3;
		}
	}


	public void resetStartData(){
		// Hides the footer action; each mode sets up its own.
		screen.footer.hideAction();
		friendListBlock.SetActive(false);
		matchQueueBlock.SetActive(false);
		resetGlobalRewards();
		resetFriendRewards();
	}

	// LIST FRIEND

	private void adjustFriendList(){
        friendListBlock.SetActive(true);
		matchQueueBlock.SetActive(false);

		// Each rebuild starts with no selection, so both buttons are disabled until selectFriend.
		friendButton.isEnabled = false;
		friendButton.GetComponent<UIButtonMulti>().UpdateColor(false,true);
		clubButton.isEnabled = false;
		clubButton.GetComponent<UIButtonMulti>().UpdateColor(false,true);
		currFriendData = null;

        friendListInfoLabel.gameObject.SetActive(userFriends.friendList.Count == 0);

		// Remaining matches: a limit of 5 with 2 played shows "3 Matches left for today".
		int matchCounter = confFriends.matchCountLimit - userFriends.matchCounter;
		matchCounterLabel.text = string.Format("{0} Matches left for today", matchCounter);
		setGlobalRewards(userFriends.matchRewardsGlobal.rewardData);

		// The footer offers SET FORMATION but stays disabled until a row is selected.
		screen.footer.showActionLocalize("SET FORMATION", string.Empty);
		screen.footer.disableAction();
		screen.setAction("doSetFormation");

		if(friendListScrollControl == null){
			UIPanel dragPanel = contentScroll.GetComponent<UIPanel>();
			// One row more than the friend count, for row 0.
			friendListScrollControl = new UtilScrollViewCustom(dragPanel,userFriends.friendList.Count + 1,BOUND_SIZE,ITEM_HEIGHT,friendPool,releaseContent,fillContent);
			friendListScrollControl.adjustView();

			contentScroll.onDragFinished = friendListScrollControl.adjustView;
		}else{
			friendListScrollControl.adjustContentCount(userFriends.friendList.Count + 1);
		}

		UIWidget container = friendContainer.GetComponent<UIWidget>();
		// The height counts the friends plus the extra opponent row, with a minimum of 320.
		container.height = Mathf.Max(DEFAULT_WIDGET_HEIGHT, ITEM_HEIGHT * (userFriends.friendList.Count + 1));

		contentScroll.UpdateScrollbars(true);
		contentScroll.ResetPosition();
	}

	void releaseContent(GameObject content,int index){
		content.name = "Block Reserve";
		content.SetActive(false);
	}

	/// <summary>
	/// Index 0 uses setDefaultData; any other index reads friendList[index - 1], so row 3 shows
	/// friendList[2].
	/// </summary>
	void fillContent(GameObject content,int index){
		content.name = "Block " + index;
		content.SetActive(true);
		content.transform.localPosition = new Vector3(0,-ITEM_HEIGHT * index,0);

		FriendlyMatchFriendBlock friendItem = content.GetComponent<FriendlyMatchFriendBlock>();
		if(index == 0){
			friendItem.setDefaultData();
		}else{
			friendItem.setData(userFriends.friendList[index - 1]);
		}

		// Read from the block after it is filled, so it works for row 0 as well.
		string userID = friendItem.friendData.userID;

		UIToggle toggle = content.GetComponent<UIToggle>();
		toggle.optionCanBeNone = true;
		// Only the row matching currFriendData is on; after adjustFriendList clears it, no row is.
		toggle.value = currFriendData != null && userID.Equals(currFriendData.userID);
		toggle.optionCanBeNone = false;
	}

	// ACTIVE MATCH

	private void adjustMatchQueue(){
		friendListBlock.SetActive(false);
		matchQueueBlock.SetActive(true);
		FriendGetter getter = FriendGetter.GetInstance();
		BaseUserSelf.FriendMatchQueue queue = userFriends.matchQueue;

		string friendID = queue.targetID;
		// The target is treated as the NPC when its ID equals the configured default NPC ID.
		bool isNPC = confFriends.matchDefaultNPC.Equals(queue.targetID);

		setGlobalRewards(queue.matchRewardsGlobal.rewardData);
        // Friend rewards are looked up by the target's ID.
        setFriendRewards(queue.matchRewardsFriend.rewardData[friendID]);

		// UPDATE DATA
		UserSelf userSelf = UserSelf.GetInstance();
		BaseUserFriend friendData = FriendGetter.GetInstance().getFriendDetails(queue.targetID);

		// CLUB
		clubHomeLogo.loadTexture(UtilClub.GetClubLogo(queue.userClub));

		// AVATAR
		playerHomeAvatar.setAvatar(userSelf.avatar);
		playerHomeAvatar.refresh();
		
		// NAME
		nameHomeLabel.text = userSelf.getShortName();
		levelHomeLabel.text = string.Format("LV{0}/G{1}",userSelf.level,userSelf.generation);

		clubAwayLogo.loadTexture(UtilClub.GetClubLogo(queue.targetClub));
		playerAwayAvatar.setAvatar(friendData.avatar);
		playerAwayAvatar.refresh();
		nameAwayLabel.text = friendData.getShortName();
		levelAwayLabel.text = string.Format("LV{0}/G{1}",friendData.level,friendData.generation);

		clubHomeLabel.text = getter.getClubNameAdditional(queue.userClub);
		clubAwayLabel.text = getter.getClubNameAdditional(queue.targetClub);

		// Finds the target's record in the friend list, to get the win and loss counts.
		BaseUserSelf.FriendExtData friendOpponent = null;
		foreach(BaseUserSelf.FriendExtData temp in userFriends.friendList){
			if(temp.userID.Equals(queue.targetID)){
				friendOpponent = temp;
				break;
			}
		}
		// The win and loss labels are shown only for a listed friend or the NPC; the NPC uses
		// matchDefaultRecord.
		if(friendOpponent != null || isNPC){
			winHomeLabel.gameObject.SetActive(true);
			winAwayLabel.gameObject.SetActive(true);
			loseHomeLabel.gameObject.SetActive(true);
			loseAwayLabel.gameObject.SetActive(true);

			int winCount = 0;
			int loseCount = 0;

			if(isNPC){
				winCount = userFriends.matchDefaultRecord.win;
				loseCount = userFriends.matchDefaultRecord.lose;
			}else{
				winCount = friendOpponent.win;
				loseCount = friendOpponent.lose;
			}

			winHomeLabel.text = string.Format("W {0}",UtilTextFormat.FormatNumber(winCount));
			loseHomeLabel.text = string.Format("L {0}",UtilTextFormat.FormatNumber(loseCount));

			// The away side is mirrored: a home record of W 4 L 1 shows W 1 L 4 for the opponent.
			winAwayLabel.text = string.Format("W {0}",UtilTextFormat.FormatNumber(loseCount));
			loseAwayLabel.text = string.Format("L {0}",UtilTextFormat.FormatNumber(winCount));
		}else{
			winHomeLabel.gameObject.SetActive(false);
			winAwayLabel.gameObject.SetActive(false);
			loseHomeLabel.gameObject.SetActive(false);
			loseAwayLabel.gameObject.SetActive(false);
		}

		


		screen.footer.showActionLocalize("PLAY MATCH", string.Empty);
		screen.setAction("doWatchQueue");

		// In "QUEUE" the countdown shows, the first check is scheduled, and the footer stays
		// disabled. Any other state shows the complete block and enables PLAY MATCH.
		if(queue.queueState.Equals("QUEUE")){
			matchPrepareBlock.SetActive(true);
			matchCompleteBlock.SetActive(false);
			int currTime = UtilTime.GetCurrentTimestamp();
			nextMatchCheck = Mathf.Min(currTime + confFriends.matchCheckBefore, queue.queueEstimate);
			updateMatchText(currTime);
			screen.footer.disableAction();
		}else{
			matchPrepareBlock.SetActive(false);
			matchCompleteBlock.SetActive(true);
			screen.footer.enableAction();
		}
	}
	#endregion






	#region ELEMENT ACTION

	// BUTTON ACTION
	public void openFriendDetail(){
		// Does nothing without a selection.
		if(currFriendData != null){
			UserDataGetter.GetInstance().viewOtherProfile(currFriendData.userID);
		}
	}

	public void openClubProfile(){
		// Needs a selection that has a club ID; the popup opens in onGetClubOther once the data
		// arrives.
		if(currFriendData != null && !string.IsNullOrEmpty(currFriendData.clubDetails.clubID)){
			ClubDataGetter.GetInstance().getClubDataPro(currFriendData.clubDetails.clubID,onGetClubOther);
		}
	}

	public void selectFriend(){
		// Only a toggle turning on is handled; the off event from the previous row is ignored.
		if(UIToggle.current.value){
			currFriendData = UIToggle.current.GetComponent<FriendlyMatchFriendBlock>().friendData;

			// For the NPC, both the profile and club buttons stay disabled.
			bool isActive = !currFriendData.isNPC;
			friendButton.isEnabled = isActive;
			friendButton.GetComponent<UIButtonMulti>().UpdateColor(isActive,true);


			string clubID = currFriendData.clubDetails.clubID;
			bool isClubActive = (!string.IsNullOrEmpty(clubID) && isActive);
			clubButton.isEnabled = isClubActive;
			clubButton.GetComponent<UIButtonMulti>().UpdateColor(isClubActive,true);


			// The previous opponent's reward objects are destroyed before this opponent's are
			// created.
			resetFriendRewards();
			setFriendRewards(userFriends.matchRewardsFriend.rewardData[currFriendData.userID]);
			screen.footer.enableAction();


			// The guide moves from the select arrow to the setup arrow only if the select arrow is
			// showing, and guideStep becomes 1.
			if(guideSelect.gameObject.activeSelf){
				guideSelect.gameObject.SetActive(false);
				guideSetup.gameObject.SetActive(true);
				guideWait.gameObject.SetActive(false);
				screen.guideStep = 1;
			}
		}
	}
	#endregion






	#region UTIL FUNCTION

	/// <summary>
	/// Returns the current selection, or null when nothing is selected.
	/// </summary>
	public BaseUserFriend getSelectedUser(){
		if(currFriendData != null){
			return currFriendData;
		}
		return null;
	}

	public void doWatchQueue(){
		UserSelf userSelf = UserSelf.GetInstance();
		// Sets up the match with the player's own ID, the queue's file name and true, then changes
		// scene.
		string fileName = userFriends.matchQueue.filename;
		MatchController.SetUpMatchUser(userSelf.userID,fileName,true);
		ChangeScene.Go("1012 Match Screen");
	}



	// REWARD
	private void setGlobalRewards(List<BaseUserSelf.FriendGRewardData> rewardList){
		int i;
		BaseUserSelf.FriendGRewardData rewardData;
		int quantity;
		// Fills exactly three slots, so rewardList needs at least three entries.
		for(i=0;i<3;i++){
			rewardData = rewardList[i];
			globalRewardBlock[i] = UtilReward.SetSingleReward(rewardData.rewards,globalRewardContainer[i],out quantity);
			globalTaskLabel[i].text = rewardData.task;
			// quantity comes from SetSingleReward's out parameter.
			globalQuantityLabel[i].text = string.Format("{0} {1} Rewards",quantity,UtilReward.GetRewardName(rewardData.rewards));
			
			if(rewardData.claimed){
				globalDoneBlock[i].SetActive(true);
				globalProgressLabel[i].gameObject.SetActive(false);
			}else{
				globalDoneBlock[i].SetActive(false);
				globalProgressLabel[i].gameObject.SetActive(true);
                globalProgressLabel[i].text = string.Format("{0}/{1}", rewardData.progress, rewardData.target);
			}
		}

		// Time left until the day boundary after the base date: base date plus one day,
		// minus now.
		int dayEnd = UtilTime.GetTimestampBaseDate() + UtilTime.ONE_DAY_SECS;
		int delta = dayEnd - UtilTime.GetCurrentTimestamp();
		globalEndLabel.text = UtilTime.GetFormattedTimeLeft(delta,UtilTime.TimeFormat.TIMELEFT_HOURMINUTE) + " left";
	}

    private void setFriendRewards(BaseUserSelf.FriendFRewardData rewardData)
    {
		// setFriendRewards hides the label that resetFriendRewards shows. The first `count` slots
		// are marked done: a count of 2 marks slots 0 and 1.
		friendlyRewardLabel.gameObject.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
			friendRewardBlock[i] = UtilReward.SetSingleReward(rewardData.rewards[i],friendRewardContainer[i]);
            friendDoneBlock[i].SetActive(rewardData.count > i);
        }
    }

	private void resetGlobalRewards(){
		foreach(GameObject rewardHolder in globalDoneBlock) rewardHolder.SetActive(false);
		// Destroys the reward objects made by setGlobalRewards; the done markers and texts are
		// cleared alongside.
		foreach(GameObject rewardHolder in globalRewardBlock){
			if(rewardHolder != null){
				rewardHolder.SetActive(false);
				Destroy(rewardHolder);
			}
		}
		foreach(UILabel textHolder in globalTaskLabel) textHolder.text = string.Empty;
		foreach(UILabel textHolder in globalQuantityLabel) textHolder.text = string.Empty;
		foreach(UILabel textHolder in globalProgressLabel) textHolder.text = string.Empty;
		globalEndLabel.text = string.Empty;
	}

    private void resetFriendRewards()
    {
		friendlyRewardLabel.gameObject.SetActive(true);
        foreach (GameObject rewardHolder in friendDoneBlock) rewardHolder.SetActive(false);
		foreach (GameObject rewardHolder in friendRewardBlock) {
			if(rewardHolder != null){
				rewardHolder.SetActive(false);
				Destroy(rewardHolder);
			}
		}

		// A new array, so no references to the destroyed objects are kept.
		friendRewardBlock = new GameObject[3];
    }

	private void onGetClubOther(BaseClubData clubData){
		// Loads the club popup prefab from Resources by path, then gives it the fetched club data.
		ClubMiniPopup clubDetail = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Club Mini - Content").GetComponent<ClubMiniPopup>();
		clubDetail.setClub(clubData);
	}
	#endregion
}
