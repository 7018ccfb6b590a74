/*
 * Builds the friend list tab. On enable it rebuilds friendListData from the user's friend list,
 * sorts it, and shows it through a virtual scroll view that reuses pooled row objects. It also
 * lays out one block per Facebook reward tier from config. The refresh button is shown only when a
 * Facebook ID exists and enough time has passed since the last sync. Turning a row's toggle on
 * stores currFriendID and enables the profile button, and sortItem cycles through four sort
 * orders. Awake must run before refresh, because it creates friendListData and fills the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class FriendMenuList : MonoBehaviour {
	#region CONSTANT

	/// <summary>
	/// Row height in pixels: fillContent places row n at y = -75 * n, and adjustFriendScroll sizes
	/// the container from it.
	/// </summary>
	private const int FRIEND_ITEM_HEIGHT  = 75;
	private const int REWARD_ITEM_HEIGHT = 60;
	private const int BOUND_SIZE = 5;
	/// <summary>
	/// Minimum container height, so a short list still fills the view: 3 friends need 225, but the
	/// container gets 320.
	/// </summary>
	private const int DEFAULT_WIDGET_HEIGHT = 320;

	private const string FRIEND_COUNT_FORMAT = "Friendlist ({0}/{1})";

	/// <summary>
	/// Added to lastFbSync and compared with UtilTime.GetCurrentTimestamp(), so it is in the same
	/// units as those timestamps.
	/// </summary>
	private const int REFRESH_DELAY = 300;

	#endregion






	#region PUBLIC VARIABLE

	public FriendScreen screen;


	// FRIEND LIST
	public UILabel friendListCountLabel;
	public UILabel friendRewardLabel;
	public UILabel sortLabel;
    public UIButton profileButton;
	public UIScrollView friendScrollView;
	public Transform friendListContainer;
	/// <summary>
	/// Row objects handed to the scroll controller; element 0 is also the template that Awake
	/// clones.
	/// </summary>
	public List<GameObject> friendListPool;

	// FRIEND REWARD
    public List<FriendListRewardItem> friendRewardBlockList;
	public Transform friendRewardContainer;
	public GameObject rewardTemplate;
	public UIScrollView rewardScrollView;
	public UIButton refreshButton;

    public FriendScreen mainScreen;

	public UILabel friendListInfoLabel;
	#endregion






	#region PRIVATE VARIABLE

	private	string currFriendID;
	private UtilScrollViewCustom friendListScrollControl;

	private UtilSort.TYPE_SORT sortType;
	/// <summary>
	/// Order that sortItem steps through; the current sortType must be one of these entries.
	/// </summary>
	private UtilSort.TYPE_SORT[] sortAvailable;

	private List<BaseUserFriend> friendListData;
	/// <summary>
	/// Copy of the persisted last-seen time, read before adjustFriendList overwrites it, so friends
	/// newer than the previous visit still show a notification in this view.
	/// </summary>
	private int lastSeenFriend;

	#endregion






	#region INITIALIZATION


	private void Awake(){
		sortType = UtilSort.TYPE_SORT.PLAYER_NAME;
		sortAvailable = new UtilSort.TYPE_SORT[] {UtilSort.TYPE_SORT.PLAYER_NAME,UtilSort.TYPE_SORT.FAME,UtilSort.TYPE_SORT.LEVEL,UtilSort.TYPE_SORT.GEN};
		friendListData = new List<BaseUserFriend> ();

		GameObject poolContent;
		// The first loop hides the existing entries and leaves i at the pool count; the second
		// clones entry 0 until the pool holds 17 objects. With 2 entries set in the inspector, 15
		// clones are added.
		int maxCount = 17;
		int i = 0;
		for(;i < friendListPool.Count;i++) friendListPool[i].SetActive(false);
		for(;i < maxCount;i++) {
			poolContent = UtilGeneral.ShowPrefab(friendListPool[0],friendListContainer);
			poolContent.SetActive(false);
			friendListPool.Add(poolContent);
		}

	}


	private void OnEnable(){
		// Runs on every activation, so the list, the rewards and the refresh button reflect
		// current user data each time the tab is shown.
		refresh();
	}


	public void refresh(){
		adjustFriendList();
		adjustRewardList();
		adjustFacebookPart();
	}



	// adjust the first part : your friend
	private void adjustFriendList(){
		// friendListData must be rebuilt before the labels and the scroll view below read its
		// count.
		adjustFriendData();

        BaseSystemConfig.ConfigFriends configFriend = SystemConfig.GetInstance().config.confFriends;
		// USER DATA
        UserSelf user = UserSelf.GetInstance();
        BaseUserSelf.UserFriends userFriend = user.userFriends;
        UserPersistence.UserFriend userFriendPersist = UserPersistence.GetInstance().friend;
		lastSeenFriend = userFriendPersist.lastSeenFriend;

		// Initialize value
		profileButton.isEnabled = false;
		profileButton.GetComponent<UIButtonMulti>().UpdateColor(false,true);

		// Change the label data
		friendListCountLabel.text = string.Format(FRIEND_COUNT_FORMAT,UtilTextFormat.FormatNumber(userFriend.friendList.Count),UtilTextFormat.FormatNumber(configFriend.friendLimit));
		friendRewardLabel.text = UtilTextFormat.FormatNumber(userFriend.facebookFriends.Count);
		// The empty-list message is visible only when there are no friends.
		friendListInfoLabel.gameObject.SetActive(friendListData.Count == 0);

		// A positive last-friend time is saved as the persisted last-seen value and the screen
		// updates its notification. lastSeenFriend already holds the older value, so the new rows
		// are still marked.
		int friendTimestamp = user.getLastFriendTime();
		if(friendTimestamp > 0){
			userFriendPersist.setLastFriend(friendTimestamp);
			screen.adjustNotification();
		}

		// Clearing the selection means fillContent leaves every row's toggle off after the
		// rebuild.
		currFriendID = string.Empty;
		adjustFriendScroll();
	}

	private void adjustFriendScroll(){
		// adjustSort sorts friendListData in place, before the scroll controller reads rows from
		// it.
		adjustSort();

		// The controller is created once, with the pool and the two callbacks; later refreshes
		// only update its item count. Hooking onDragFinished lets it re-evaluate which rows are
		// visible after each drag.
		if(friendListScrollControl == null){
			UIPanel dragPanel = friendScrollView.GetComponent<UIPanel>();

			friendListScrollControl = new UtilScrollViewCustom(dragPanel,friendListData.Count,BOUND_SIZE,FRIEND_ITEM_HEIGHT,friendListPool,releaseContent,fillContent);
			friendListScrollControl.adjustView();

			friendScrollView.onDragFinished = friendListScrollControl.adjustView;
		}else{
			friendListScrollControl.adjustContentCount(friendListData.Count);
		}

		UIWidget container = friendListContainer.GetComponent<UIWidget>();
		// 10 friends give 750; 2 friends give 320, the minimum.
		container.height = Mathf.Max(DEFAULT_WIDGET_HEIGHT, FRIEND_ITEM_HEIGHT * friendListData.Count);

		friendScrollView.UpdateScrollbars(true);
		friendScrollView.ResetPosition();
	}

	/// <summary>
	/// Called by the scroll controller when a pooled row leaves view; fillContent binds it again
	/// when it is reused.
	/// </summary>
	void releaseContent(GameObject content,int index){
		content.name = "Block Reserve";
		content.SetActive(false);
	}

	/// <summary>
	/// Binds pooled row `content` to friendListData[index] and places it at its slot, so the same
	/// object can show different friends as the view scrolls.
	/// </summary>
	void fillContent(GameObject content,int index){
		content.name = "Block " + index;
		content.SetActive(true);
		content.transform.localPosition = new Vector3(0,-FRIEND_ITEM_HEIGHT * index,0);

		FriendListItem friendItem = content.GetComponent<FriendListItem>();

		BaseUserFriend item = friendListData[index];
		friendItem.setData(item);

		string userID = item.userID;

		BaseUserSelf.FriendExtData friendExtData = UserSelf.GetInstance().getFriendData(userID);
		// A friend whose timestamp is newer than the previous visit gets a notification mark.
		if(friendExtData.timestamp > lastSeenFriend){
			friendItem.showNotif();
		}else{
			friendItem.hideNotif();
		}

		UIToggle toggle = content.GetComponent<UIToggle>();
		// optionCanBeNone is enabled only while the value is assigned, so a reused row can be
		// switched off. It is then restored.
		toggle.optionCanBeNone = true;
		toggle.value = userID.Equals(currFriendID);
		toggle.optionCanBeNone = false;
	}

	public void sortItem(){
		// Steps to the next sort and wraps around: LEVEL at index 2 goes to GEN at 3, and GEN at 3
		// goes to (3 + 1) % 4 = 0, PLAYER_NAME.
		int index = UtilGeneral.GetArrayIndex<UtilSort.TYPE_SORT>(sortAvailable,sortType);
		index = (index + 1) % sortAvailable.Length;
		sortType = sortAvailable[index];
		adjustFriendScroll();
	}



	// adjust the second part : reward facebook
	public void adjustRewardList(){
        BaseSystemConfig.ConfigFriends configFriend = SystemConfig.GetInstance().config.confFriends;
        List<BaseSystemConfig.BaseFbReward> rewardList = configFriend.fbRewards;

		int j;
		GameObject content;
		// ADD BLOCK
		j = friendRewardBlockList.Count;
        for (; j < rewardList.Count; j++)
        {
			content = UtilGeneral.ShowPrefab(rewardTemplate,friendRewardContainer);
            friendRewardBlockList.Add(content.GetComponent<FriendListRewardItem>());
        }

		// adjust data
		j = 0;
        for (j = 0; j < rewardList.Count; j++)
        {
            friendRewardBlockList[j].gameObject.SetActive(true);
            // Tiers are stacked 60 pixels apart, in config order.
            friendRewardBlockList[j].transform.localPosition = new Vector3(0, -REWARD_ITEM_HEIGHT * j, 0);
            friendRewardBlockList[j].SetData(rewardList[j].fbCount, rewardList[j].reward);
        }
        rewardScrollView.ResetPosition();
	}

	// BUTTON ACTION
	public void profileButtonOnClick(){
		// Does nothing until a friend has been selected.
		if(!string.IsNullOrEmpty(currFriendID)){
			UserDataGetter.GetInstance().viewOtherProfile(currFriendID);
		}
	}

    #endregion






	#region ELEMENT ACTION

	public void onToggleChanged(){
		// Only a toggle turning on is handled; the off event from the previously selected row is
		// ignored.
		if(UIToggle.current.value){
			FriendListItem item = UIToggle.current.GetComponent<FriendListItem>();
			currFriendID = item.userID;
			profileButton.isEnabled = true;
			profileButton.GetComponent<UIButtonMulti>().UpdateColor(true,true);
		}
	}

	#endregion






	#region UTILS

	private void adjustFriendData(){
		FriendGetter getter = FriendGetter.GetInstance();
		// Cleared and refilled with one detail entry per friendList entry, in list order.
		friendListData.Clear();
		foreach(BaseUserSelf.FriendExtData item in UserSelf.GetInstance().userFriends.friendList){
			friendListData.Add(getter.getFriendDetails(item.userID));
		}
	}

	private void adjustSort(){
		// Only the player-name label goes through Localization; the other labels are fixed text.
		switch(sortType){
		case UtilSort.TYPE_SORT.PLAYER_NAME:
            sortLabel.text = Localization.Get("1101 Sort - Player Name");
			break;
		case UtilSort.TYPE_SORT.FAME:
			sortLabel.text = "FAME";
			break;
		case UtilSort.TYPE_SORT.LEVEL:
			sortLabel.text = "LEVEL";
			break;
		case UtilSort.TYPE_SORT.GEN:
			sortLabel.text = "GENERATION";
			break;
		}
		UtilSort.SortUserFriend(friendListData,sortType);
	}

	public void refreshOnClick(){
        // Starts the Facebook connect through FriendGetter; this method does not refresh the list
        // itself.
        FriendGetter.GetInstance().doFacebookConnect();
	}

	public void adjustFacebookPart(){
		UserSelf user = UserSelf.GetInstance();
		// With lastFbSync 1000, the sum is 1300. At time 1300 the test is false and the button is
		// hidden; at 1301 it is shown.
		if(!string.IsNullOrEmpty(user.extraData.social.fbid) && user.userFriends.lastFbSync + REFRESH_DELAY < UtilTime.GetCurrentTimestamp()){
			refreshButton.gameObject.SetActive(true);
		}else{
			refreshButton.gameObject.SetActive(false);
		}
	}

	#endregion
}
