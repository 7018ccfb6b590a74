/*
 * Shows one fame leaderboard as a scrollable list of pooled rows that holds a window of ranks
 * (twenty at first) and pages ten more in when the scroll stops near either end. setLeaderboard
 * must run before the object is enabled, because OnEnable reads the bound data and lays out the
 * first window. Each scroll stop calls checkLoading, which hands a page range to doLoadData.
 * onLoadData then rebuilds the rows from a shifted window and moves the scroll so the same rank
 * stays on screen. The holdLoading, loadValid and checked flags stop rebuilds, late replies and
 * repeated requests from starting further loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class FameMenuLeaderboard : MonoBehaviour
{
	/// <summary>
	/// Number of ranks requested per page, and how many current ranks a rebuilt window keeps beside
	/// the new page.
	/// </summary>
	private const int DATA_LENGTH = 10;
	/// <summary>
	/// Rows visible at once; scrollToIndex fits six rows starting at the target top row.
	/// </summary>
	private const int DATA_SHOWN = 6;
	private const int ITEM_HEIGHT = 72;
	/// <summary>
	/// Extra offset added to the spring target when scrollToIndex has to clamp the view at the last
	/// rank.
	/// </summary>
	private const float ITEM_HALF = 32;
	/// <summary>
	/// Together with CLIP_SOFTNESS this places the bottom trigger 400 units above the top edge of
	/// the last active row.
	/// </summary>
	private const int CONTAINER_HEIGHT = 404;
	private const int CLIP_SOFTNESS = 4;
	public UIScrollView rankScroll;
	public Transform rankContainer;
	public List<FameItemRank> rankList;
	public UIButton myrankButton;
	private FameLeaderboardGetter fameGetter;
	/// <summary>
	/// True while rows are rebuilt or repositioned, so that checkLoading, the scroll's stop
	/// callback, starts no load meanwhile.
	/// </summary>
	private bool holdLoading;
	private BaseLeaderboardData leaderboard;
	/// <summary>
	/// Ranks currently laid out in rankList; its first and last index decide the loading rows and
	/// the page to request.
	/// </summary>
	private List<BaseLeaderboardData.FameRank> currentGroup;
	/// <summary>
	/// True when a loading row sits above the data because the window does not start at rank 0;
	/// btmLoading is the same for lastIndex.
	/// </summary>
	private bool topLoading;
	private bool btmLoading;
	/// <summary>
	/// Active row count, loading rows included, used to place the bottom trigger.
	/// </summary>
	private int activeContent;
	/// <summary>
	/// Window to rebuild when a page reply arrives: the fetched page plus up to ten ranks kept from
	/// the current window.
	/// </summary>
	private int newStartIdx;
	private int newEndIdx;
	/// <summary>
	/// Set once a request goes out for that edge and cleared only by invalidateLoading, so each
	/// edge requests at most once per layout.
	/// </summary>
	private bool topChecked;
	private bool btmChecked;
	/// <summary>
	/// Replies are applied only while this is true; disabling, rebuilding or jumping clears it, so
	/// late replies are dropped.
	/// </summary>
	private bool loadValid;

	void Awake ()
	{
		fameGetter = FameLeaderboardGetter.GetInstance();

		holdLoading = false;

		// Grows the pool to 22 rows, enough for a 20-rank window plus a loading row at each end,
		// cloning row 0 at 72-unit steps.
		for (int i=22, j=rankList.Count; j<i; j++)
		{
			FameItemRank item = UtilGeneral.ShowPrefab(rankList[0].gameObject,
					rankContainer, new Vector3(0, -ITEM_HEIGHT * j, 0)).GetComponent<FameItemRank>();

			rankList.Add(item);
		}

		rankScroll.onStoppedMoving = checkLoading;
	}

	void OnEnable ()
	{
		// Needs setLeaderboard first; FameScreen.viewLeaderboard binds the data before it
		// activates this submenu.
		GetComponent<SubMenuItem>().subMenuName = leaderboard.categoryName;

		refresh();
	}

	void OnDisable ()
	{
		loadValid = false;
	}

	public void setLeaderboard (BaseLeaderboardData data)
	{
		leaderboard = data;
	}

	/// <summary>
	/// Runs when a reply reports renewed data: re-syncs all leaderboards, rebinds to the one with
	/// the same categoryType, reloads from rank 0 and tells the player with a popup.
	/// </summary>
	private void refreshLeaderboard (JToken leaderboardToken)
	{
		fameGetter.syncLeaderboardData(leaderboardToken);

		int leaderboardType = leaderboard.categoryType;
		foreach (BaseLeaderboardData data in fameGetter.getLeaderboardData())
		{
			if (data.categoryType == leaderboardType)
			{
				setLeaderboard(data);
				break;
			}
		}

		refresh();

		GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation")
				.GetComponent<GeneralPopupConfirmation>();

		popup.activateLayoutAccept(
				Localization.Get("0901 Leaderboard - Update Title"),
				Localization.Get("0901 Leaderboard - Update Info"),
				null);
		popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
	}

	private void refresh ()
	{
		holdLoading = true;

		// A refresh always restarts at the first twenty ranks, 0 to 19.
		currentGroup = leaderboard.getRankRange(0, 19);

		refreshContent();

		holdLoading = false;
	}

	private void refreshContent ()
	{
		topLoading = false;
		btmLoading = false;
		activeContent = currentGroup.Count;

		int idx = 0;
		int i = 0;
		// A loading row takes slot 0 when the window does not start at rank 0, which shifts every
		// data row down by one.
		if (currentGroup[0].index != 0)
		{
			rankList[idx].setLoading();
			idx++;

			topLoading = true;
			activeContent++;
		}
		while (i<currentGroup.Count)
		{
			rankList[idx].setItem(currentGroup[i]);
			idx++;
			i++;
		}
		if (currentGroup[i-1].index != leaderboard.lastIndex)
		{
			rankList[idx].setLoading();
			idx++;

			btmLoading = true;
			activeContent++;
		}

		// Hides the pool rows past the data and loading rows.
		for (; idx<rankList.Count; idx++)
		{
			rankList[idx].gameObject.SetActive(false);
		}

		rankScroll.ResetPosition();

		// Because the layout changed, any pending reply is discarded and both edges may request
		// again.
		invalidateLoading();

		bool isActive = leaderboard.selfIndex != -1;
		myrankButton.isEnabled = isActive;
		myrankButton.GetComponent<UIButtonMulti>().UpdateColor(isActive, true);
	}

	private void checkLoading ()
	{
		if (!holdLoading)
		{
			float currY = rankScroll.transform.localPosition.y;

			int topBound = ITEM_HEIGHT;
			// With 22 active rows, btmBound = 21 * 72 - 400 = 1112, so scrolling past 1112 brings
			// the bottom loading row into view.
			int btmBound = (activeContent - 1) * ITEM_HEIGHT - (CONTAINER_HEIGHT - CLIP_SOFTNESS);

			if (topLoading && currY < topBound)
			{
				// For a window that starts at rank 30, this asks for ranks 20 to 29.
				int fromTopIndex = currentGroup[0].index - 1;
				int fromStartIndex = fromTopIndex - (DATA_LENGTH - 1);

				doLoadData(fromStartIndex, fromTopIndex, true);
			}
			else if (btmLoading && currY > btmBound)
			{
				int fromStartIndex = currentGroup[currentGroup.Count-1].index + 1;
				int fromEndIndex = fromStartIndex + (DATA_LENGTH - 1);

				doLoadData(fromStartIndex, fromEndIndex, false);
			}
		}
	}

	private void doLoadData (int startIdx, int endIdx, bool isTop)
	{
		// Clamps the request to the ranks that exist. The rebuilt window keeps ten current ranks:
		// a top request for 20..29 rebuilds 20..39, and a bottom request for 40..49 rebuilds
		// 30..49.
		startIdx = Mathf.Max(startIdx, 0);
		endIdx = Mathf.Min(endIdx, leaderboard.lastIndex);

		newStartIdx = startIdx;
		newEndIdx = endIdx;

		bool isChecked;
		if (isTop)
		{
			newEndIdx += DATA_LENGTH;
			newEndIdx = Mathf.Min(newEndIdx, leaderboard.lastIndex);

			isChecked = topChecked;
			topChecked = true;
		}
		else
		{
			newStartIdx -= DATA_LENGTH;
			newStartIdx = Mathf.Max(newStartIdx, 0);

			isChecked = btmChecked;
			btmChecked = true;
		}

		// Skips the request if this edge already asked since the last invalidateLoading.
		if (!isChecked)
		{
			loadValid = true;

			// Sends at once when ActionRequest is ready; otherwise the coroutine polls every frame
			// and sends once it is ready.
			if (ActionRequest.GetInstance().isRequestDataReady())
			{
				fameGetter.getRankRange(leaderboard, startIdx, endIdx, onLoadData);
			}
			else
			{
				StartCoroutine(getRankRangeDelayed(startIdx, endIdx));
			}
		}
	}

	private IEnumerator getRankRangeDelayed (int startIdx, int endIdx)
	{
		ActionRequest act = ActionRequest.GetInstance();
		do
		{
			yield return null;
		}
		while(!act.isRequestDataReady());

		fameGetter.getRankRange(leaderboard, startIdx, endIdx, onLoadData);
	}

	private void onLoadData (bool isRenewed, JToken leaderboardToken)
	{
		if (loadValid)
		{
			if (isRenewed)
			{
				refreshLeaderboard(leaderboardToken);
				return;
			}

			// Finds which rank is at the top of the view. Example: window from 30 with a top
			// loading row and currY 100 gives topCut 1 and rank 30 (31 minus the loading row),
			// with 28 units left over.
			int currTopIndex = currentGroup[0].index;
			float currY = rankScroll.transform.localPosition.y;
			int topCut = Mathf.FloorToInt(currY / ITEM_HEIGHT);
			int currTopIndexTemp = currTopIndex + topCut;

			if (topLoading)
			{
				currTopIndexTemp--;
			}

			float tempYBeforeChange = currY % ITEM_HEIGHT;
			// Widens the new window so that the rank now at the top of the view stays inside it.
			if (currTopIndexTemp < newStartIdx)
			{
				newStartIdx = currTopIndexTemp;
			}
			if (currTopIndexTemp > newEndIdx)
			{
				newEndIdx = currTopIndexTemp;
			}
			currentGroup = leaderboard.getRankRange(newStartIdx, newEndIdx);

			// Blocks checkLoading until the reposition below is done.
			holdLoading = true;

			refreshContent();

			currTopIndex = currentGroup[0].index;
			// Re-anchors on the same rank in the new window. For window 20..39, topCut = 30 - 20 +
			// 1 = 11, so currY = 11 * 72 + 28 = 820, measured from the reset position.
			topCut = currTopIndexTemp - currTopIndex;

			if (topLoading)
			{
				topCut++;
			}

			currY = topCut * ITEM_HEIGHT + tempYBeforeChange;

			rankScroll.MoveRelative(new Vector3(0, currY, 0));
			rankScroll.RestrictWithinBounds(true);

			holdLoading = false;
		}
	}

	private void invalidateLoading ()
	{
		topChecked = false;
		btmChecked = false;
		loadValid = false;
	}

	public void scrollTopRank ()
	{
		scrollToIndex(0, 0);
	}

	public void scrollMyRank ()
	{
		int myIndex = leaderboard.selfIndex;
		if (myIndex != -1)
		{
			scrollToIndex(myIndex, myIndex-2); // align 3 rows
		}
	}

	/// <summary>
	/// Springs the list so targetTopIndex is the top row. If the target, top or bottom rank is
	/// missing from currentGroup, it first reloads a window around targetIndex. The first call
	/// drops any pending page reply.
	/// </summary>
	private void scrollToIndex (int targetIndex, int targetTopIndex)
	{
		invalidateLoading();

		float returnSpringY = 0;

		int itemShown = DATA_SHOWN - 1;
		int lastIndex = leaderboard.lastIndex;

		if (targetTopIndex < 0)
		{
			targetTopIndex = 0;
		}
		int targetBtmIndex = targetTopIndex + itemShown;

		// If six rows from targetTopIndex would pass lastIndex, the top is pulled back so that the
		// last rank ends the view. With lastIndex 40 and top 38, the view becomes 35..40, plus the
		// extra spring offset.
		if (targetBtmIndex > lastIndex)
		{
			targetBtmIndex = lastIndex;

			if (targetTopIndex > 0)
			{
				targetTopIndex = Mathf.Max(targetBtmIndex - itemShown, 0);
				returnSpringY = ITEM_HALF;
			}
		}

		int[] targetIndices = new int[] { targetIndex, targetTopIndex, targetBtmIndex };
		bool[] existingIndices = new bool[targetIndices.Length];

		foreach (BaseLeaderboardData.FameRank rank in currentGroup)
		{
			for (int i=0; i<targetIndices.Length; i++)
			{
				if (rank.index == targetIndices[i])
				{
					existingIndices[i] = true;
				}
			}
		}

		bool resetContent = false;
		for (int i=0; i<targetIndices.Length; i++)
		{
			if (!existingIndices[i])
			{
				resetContent = true;
				break;
			}
		}

		int currTopIndex = currentGroup[0].index;

		if (resetContent)
		{
			holdLoading = true;

			float currY = rankScroll.transform.localPosition.y;
			int topCut = Mathf.FloorToInt(currY / ITEM_HEIGHT);
			int currTopIndexTemp = currTopIndex + topCut;

			if (topLoading)
			{
				currTopIndexTemp--;
			}

			float tempYBeforeChange = currY % ITEM_HEIGHT;

			//bikin rentangan anchor dari targetIndex
			int fromStartIndex, fromEndIndex;
			// Twenty-rank window: ranks 0..19 for the first rank, the last twenty for the last
			// rank, otherwise ten before and nine after the target.
			if (targetIndex == 0)
			{
				fromStartIndex = targetIndex;
				fromEndIndex = fromStartIndex+(DATA_LENGTH*2-1);
			}
			else if (targetIndex == lastIndex)
			{
				fromEndIndex = targetIndex;
				fromStartIndex = fromEndIndex-(DATA_LENGTH*2-1);
			}
			else
			{
				fromStartIndex = targetIndex-DATA_LENGTH;
				fromEndIndex = targetIndex+(DATA_LENGTH-1);
			}

			// data clamp
			fromStartIndex = Mathf.Max(fromStartIndex, 0);
			fromEndIndex = Mathf.Min(fromEndIndex, lastIndex);

			currentGroup = leaderboard.getRankRange(fromStartIndex, fromEndIndex);

			refreshContent();

			currTopIndex = currentGroup[0].index;

			// prevent over do
			if (currTopIndexTemp < targetIndex)
			{
				if (currTopIndexTemp < currTopIndex)
				{
					currTopIndexTemp = currTopIndex;
					tempYBeforeChange = 0;
				}
			}
			else if (currTopIndexTemp > targetIndex)
			{
				int maxIndexRange = currentGroup[currentGroup.Count-1].index - DATA_SHOWN + 1;
				if (currTopIndexTemp > maxIndexRange)
				{
					currTopIndexTemp = maxIndexRange;
					tempYBeforeChange = 0;
				}
			}

			topCut = currTopIndexTemp - currTopIndex;

			if (topLoading)
			{
				topCut++;
			}

			currY = topCut * ITEM_HEIGHT + tempYBeforeChange;

			rankScroll.MoveRelative(new Vector3(0, currY, 0));
			rankScroll.RestrictWithinBounds(true);

			holdLoading = false;
		}

		if (topLoading)
		{
			currTopIndex--;
		}

		// Example: selfIndex 50 with window 0..19 reloads 40..59. With its top loading row,
		// currTopIndex becomes 39 and the spring target is (48 - 39) * 72 = 648.
		Vector3 targetY = new Vector3(0, (targetTopIndex - currTopIndex) * ITEM_HEIGHT + returnSpringY, 0);

		SpringPanel.Begin(rankScroll.gameObject, targetY, 8);
	}

	public void viewPlayerDetail ()
	{
		// Reads the user ID from the row whose button fired, and opens a profile only when the ID
		// is non-empty.
		FameItemRank rank = UIButton.current.GetComponent<FameItemRank>();
		string userID = rank.getUserID();
		if (!string.IsNullOrEmpty(userID))
		{
			UserDataGetter.GetInstance().viewOtherProfile(userID);
		}
	}
}
