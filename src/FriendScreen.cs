using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// Friends and friendly match screen. Hosts the friend tabs and the friendly match set-up, keeps
/// their friend data in FriendGetter, and runs the footer action named by the current tab or
/// sub-menu.
/// </summary>
public class FriendScreen : MonoBehaviour
{
	private static FriendScreen Instance;

	public FriendMenuNavigation menuNavigation;
	public FriendMenuList menuList;
	public FriendMenuAdd menuAdd;
	public FriendMenuHistory menuHistory;
	public FriendMenuMatchSet menuMatchSet;
	public FriendMenuFormation menuFormation;

	public ClubPopupFormation popupFormation;
	public FriendPopupFormation popupSetup;
	public FriendPopupFacebookReward popupFacebookReward;

	public GeneralFooter footer;
	public UILabel playMatchCostLabel;

	// New-content marks on the list, request and history tabs.
	public GameObject notifFriend;
	public GameObject notifRequest;
	public GameObject notifHistory;

	[HideInInspector]
	public SubMenuManager submenuManager;
	[HideInInspector]
	public SubMenuMain submenuMain;
	/// <summary>
	/// Step of the friendly match guide: 0 or 1 while choosing and setting up, 2 after the match is
	/// sent, 3 once the queue is shown; -1 when the guide is not running.
	/// </summary>
	[HideInInspector]
	public int guideStep;

	private string actionCallbackName;
	private int rewardIndex;

	/// <summary>
	/// Null while no friend screen is loaded.
	/// </summary>
	public static FriendScreen GetInstance()
	{
		return Instance;
	}

	public static void Reset()
	{
		Instance = null;
	}

	void Awake()
	{
		Instance = this;

		UserPersistence.UserTutorial tutorial = UserPersistence.GetInstance().tutorial;
		guideStep = tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_DO_FRIENDLY_MATCH) ? 0 : -1;
	}

	void Start()
	{
		submenuManager = SubMenuManager.GetInstance();
		submenuMain = SubMenuMain.GetThis();
		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
		footer.setActionEvent(doAction);

		// Runs after the navigation's own handler has shown the tab.
		foreach (UIToggle toggle in menuNavigation.MenuToggle)
		{
			EventDelegate.Add(toggle.onChange, onTabChange);
		}

		adjustNotification();
	}

	/// <summary>
	/// Only sub-menus that name an action set the footer; on the main level the open tab sets it.
	/// </summary>
	public void onSubmenuChange(SubMenuItem currSubmenu)
	{
		if (currSubmenu != null && !string.IsNullOrEmpty(currSubmenu.actionName))
		{
			showAction(currSubmenu);
		}
	}

	/// <summary>
	/// A tab's footer action comes from the SubMenuItem on its content. The match tab has none and
	/// sets the footer itself when shown.
	/// </summary>
	private void onTabChange()
	{
		if (!UIToggle.current.value)
		{
			return;
		}
		int index = menuNavigation.MenuToggle.IndexOf(UIToggle.current);
		SubMenuItem tab = menuNavigation.ListContent[index].GetComponent<SubMenuItem>();
		if (tab != null)
		{
			showAction(tab);
		}
	}

	private void showAction(SubMenuItem item)
	{
		if (string.IsNullOrEmpty(item.actionName))
		{
			setAction(null);
			footer.hideAction();
		}
		else
		{
			setAction(item.actionCallback);
			footer.showActionLocalize(item.actionName, item.actionName2);
		}
	}

	public void setAction(string callbackName)
	{
		actionCallbackName = callbackName;
	}

	/// <summary>
	/// The name is invoked on this component, so it must match one of the action methods below.
	/// </summary>
	public void doAction()
	{
		if (!string.IsNullOrEmpty(actionCallbackName))
		{
			Invoke(actionCallbackName, 0f);
		}
	}

	private void doSetFormation()
	{
		BaseUserFriend target = menuMatchSet.getSelectedUser();
		if (target == null)
		{
			return;
		}
		menuFormation.setTarget(target);
		submenuManager.activeSubMenu(menuFormation.GetComponent<SubMenuItem>());
		submenuMain.adjustSubMenuIndicator();
	}

	private void doWatchQueue()
	{
		menuMatchSet.doWatchQueue();
	}

	private void doFriendlyMatch()
	{
		menuFormation.doFriendlyMatch();
	}

	private void watchMatch()
	{
		menuHistory.watchMatch();
	}

	/// <summary>
	/// Marks a tab when the user data holds something newer than what that tab last showed.
	/// </summary>
	public void adjustNotification()
	{
		UserSelf user = UserSelf.GetInstance();
		UserPersistence.UserFriend friend = UserPersistence.GetInstance().friend;

		notifFriend.SetActive(user.getLastFriendTime() > friend.lastSeenFriend);
		notifRequest.SetActive(user.getLastRequestTime() > friend.lastSeenRequest);
		notifHistory.SetActive(user.getLastHistoryTime() > friend.lastSeenHistory);
	}

	/// <summary>
	/// The callback runs once the friend data is loaded, at once when the cache is still fresh.
	/// </summary>
	public void loadFriends(EventDelegate.Callback callback)
	{
		FriendGetter.GetInstance().GetFriendsData(callback);
	}

	public void forceLoadFriends()
	{
		FriendGetter.GetInstance().invalidate();
		loadFriends(refreshCurrentMenu);
	}

	/// <summary>
	/// Takes a reply that carries the whole friend data.
	/// </summary>
	public void syncFriendData(JObject data)
	{
		FriendGetter.GetInstance().syncFriendData(data);
		refreshCurrentMenu();
	}

	public void refreshCurrentMenu()
	{
		if (menuList.gameObject.activeInHierarchy) menuList.refresh();
		if (menuAdd.gameObject.activeInHierarchy) menuAdd.refresh();
		if (menuMatchSet.gameObject.activeInHierarchy) menuMatchSet.refresh();
	}

	/// <summary>
	/// The account is no longer linked, so the friend data is loaded again without the
	/// social-network friends.
	/// </summary>
	public void onUnlinkFacebook(string type, JObject data)
	{
		UserSelf.GetInstance().extraData.social.fbid = string.Empty;
		FacebookController.Instance.logout();
		forceLoadFriends();
	}

	/// <summary>
	/// The reply holds the friend data with the social-network friends added, and the rewards
	/// reached by their number.
	/// </summary>
	public void onFacebookFriendGet(string type, JObject data)
	{
		UserSelf.GetInstance().extraData.social.fbid = FacebookController.Instance.fbid;
		syncFriendData(data);
		claimFacebookRewards();
	}

	/// <summary>
	/// All rewards are added to the user first; their popups then follow one after another. The
	/// new cards and equipment come once for the whole set.
	/// </summary>
	private void claimFacebookRewards()
	{
		FriendGetter getter = FriendGetter.GetInstance();
		if (!getter.isFacebookRewardsExists())
		{
			return;
		}

		FriendGetter.FacebookFriendReward reward = getter.getFacebookRewards();
		UserSelf user = UserSelf.GetInstance();
		BaseUserSelf.UserCard[] noCards = new BaseUserSelf.UserCard[0];
		BaseUserSelf.UserEquipment[] noEquipments = new BaseUserSelf.UserEquipment[0];
		BaseUserSelf.AddExperienceReturnData expData, repData;
		for (int i = 0; i < reward.arrRewards.Count; i++)
		{
			BaseUserSelf.UserCard[] cards = (i == 0 && reward.newCards != null) ? reward.newCards : noCards;
			BaseUserSelf.UserEquipment[] equipments = (i == 0 && reward.newEquipments != null) ? reward.newEquipments : noEquipments;
			user.claimRewards(reward.arrRewards[i], cards, equipments, out expData, out repData);
		}

		rewardIndex = 0;
		showNextFacebookReward();
	}

	private void showNextFacebookReward()
	{
		FriendGetter.FacebookFriendReward reward = FriendGetter.GetInstance().getFacebookRewards();
		if (rewardIndex < reward.arrRewards.Count)
		{
			popupFacebookReward.initialize(reward.arrFriendNumber[rewardIndex], reward.arrRewards[rewardIndex], showNextFacebookReward);
			rewardIndex++;
		}
		else
		{
			footer.updateFooter();
		}
	}
}
