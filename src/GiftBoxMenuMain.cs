/*
 * Lists the player's gifts in a scroll grid of rows holding NUM_COLUMNS tiles each. Start shows a
 * loading state and asks GiftGetter for the gifts; the callback sets isInit and calls refresh,
 * which reads user.collGifts. UtilScrollViewCustom reuses pooled row objects, calling fillContent
 * and releaseContent as rows are needed or dropped. A tile click looks the gift up by collID and
 * opens the single or multi receive popup through the screen. OnEnable also refreshes, but before
 * data arrives that only hides the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftBoxMenuMain : MonoBehaviour 
{
	/// <summary>
	/// Floor for the container height, so a short list still fills the view.
	/// </summary>
	private const int MIN_HEIGHT = 442;
	private const int NUM_COLUMNS = 3;
	private const int ITEM_HEIGHT = 185;
    /// <summary>
    /// Used only to size the row pool in Awake.
    /// </summary>
    private const int BOUND_SIZE = 3;
	
	public GiftBoxScreen screen;
	public UIScrollView giftScrollView;
	public GameObject giftContainer;
	public GameObject noGift;
    public GameObject baseContent;
    public GameObject loadingContent;

    private UserSelf user;
    private List<BaseGift> userGift;
    private bool isInit;
	
	/// <summary>
	/// Must hold at least one row in the inspector, because pool[0] is the template cloned in
	/// Awake.
	/// </summary>
	public List<GameObject> pool;
    private UtilScrollViewCustom scrollControl;
	
	private void Awake()
	{
		user = UserSelf.GetInstance();

        // Grows the pool to BOUND_SIZE * 2 + 5 = 11 rows; one row in the inspector means 10 clones
        // are added. The pool is left as is if it already has 11 or more rows.
        for (int i = BOUND_SIZE * 2 + 5, l = pool.Count; l < i; l++)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(pool[0]);
            obj.transform.parent = giftContainer.transform;
            obj.transform.localScale = Vector3.one;
            // Clones stay hidden until fillContent activates them.
            obj.SetActive(false);
            pool.Add(obj);
        }
	}

    private void OnEnable()
    {
		refresh();
    }

    private void Start()
    {
        baseContent.SetActive(false);
        loadingContent.SetActive(true);
        GiftGetter.GetInstance().getGiftData(new EventDelegate.Callback(onGetUserGiftsData), true);
    }

    #region Gift Function Callbacks

    private void onGetUserGiftsData()
    {
        // Opens the gate in adjustGift; until now, refresh only hides rows.
        isInit = true;
        baseContent.SetActive(true);
        loadingContent.SetActive(false);
        refresh();
    }

    #endregion
	
	#region MonoBehaviour Function
	
	public void refresh()
	{
        adjustGift(); 
    }

    private void adjustGift()
    {
        giftScrollView.ResetPosition();

        if (isInit)
        {
            // Re-read on every refresh so removals made by the claim callbacks in GiftBoxScreen
            // show up.
            userGift = user.collGifts;
            int usize = userGift.Count;
            // For example, 7 gifts need ceil(7 / 3) = 3 rows.
            int rsize = Mathf.CeilToInt(usize / (float)NUM_COLUMNS);

            if (userGift.Count > 0)
            {
                noGift.SetActive(false);
                giftScrollView.gameObject.SetActive(true);

                // The scroll control is built once with the first row count; later refreshes only
                // update that count.
                if (scrollControl == null)
                {
                    UIPanel panel = giftScrollView.GetComponent<UIPanel>();
                    scrollControl = new UtilScrollViewCustom(panel, rsize, NUM_COLUMNS, ITEM_HEIGHT, pool, releaseContent, fillContent);
                }
                else
                {
                    scrollControl.adjustContentCount(rsize);
                }

                scrollControl.adjustView();

                // With 2 rows, 185 * 2 = 370 is raised to 442; with 3 rows the height is 555.
                giftContainer.GetComponent<UIWidget>().height = Mathf.Max(MIN_HEIGHT, ITEM_HEIGHT * rsize);
                
                // Recomputes which rows are visible each time a drag ends.
                giftScrollView.onDragFinished = scrollControl.adjustView;
                giftScrollView.UpdateScrollbars(recalculateBounds: true);
                giftScrollView.ResetPosition();

                // The footer action is enabled only while gifts exist, and disabled in the empty
                // branch.
                screen.footer.enableAction();
            }
            else
            {
                noGift.SetActive(true);
                giftScrollView.gameObject.SetActive(false);

                screen.footer.disableAction();
            }
        }
        else
        {
            // Before the data arrives, every child row, pooled ones included, is hidden.
            foreach (Transform item in giftContainer.transform)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
	
	private void releaseContent(GameObject content, int index)
	{
        content.name = "Block Reserve";
		content.SetActive(false);
	}
	
	/// <summary>
	/// Places the row at y = -185 * index and fills it from gift index * 3. For example, with 7
	/// gifts, row 2 shows gift 6 and hides its other two tiles.
	/// </summary>
	private void fillContent(GameObject content, int index)
	{
        content.name = "Block " + index;
		content.SetActive(true);
		content.transform.localPosition = new Vector3(0, -ITEM_HEIGHT * index, 0);
		
		GiftItemRow row = content.GetComponent<GiftItemRow>();
        int idx = index * NUM_COLUMNS;

        for (int i = 0; i < NUM_COLUMNS; i++)
        {
            if (idx < userGift.Count)
            {
                GiftBoxItem item = row.itemList[i];
                item.gameObject.SetActive(true);
				item.setGift(userGift[idx]);
				item.refresh();
            }
            else
            {
                row.itemList[i].gameObject.SetActive(false);
            }

            idx++;
        }
	}
	
	#endregion
	
	#region Onclick
	
	/// <summary>
	/// Expects the clicked UIButton to have a GiftBoxItem on the same GameObject.
	/// </summary>
	public void onGiftClick()
	{
        UIButton button = UIButton.current;
        GiftBoxItem item = button.GetComponent<GiftBoxItem>();
        string collID = item.collID;

        if (item.isMulti)
        {
            screen.popupControl.showReceiveMulti(getUserGift(collID));
        }
        else
        {
            screen.popupControl.showReceiveSingle(getUserGift(collID));
        }
    }

    /// <summary>
    /// Linear search by collID that returns null when no gift matches; both popups ignore a null
    /// gift.
    /// </summary>
    private BaseGift getUserGift(string collID)
    {
        for (int i = 0; i < userGift.Count; i++)
        {
            if (userGift[i].collID.Equals(collID))
            {
                return userGift[i];
            }
        }

        return null;
    }
	#endregion
}
