/*
 * Runs the mail inbox popup. It asks MailGetter for the user's mails with onGetMails as the
 * callback, shows a loading view while waiting, then sorts the mails newest first. A pooled,
 * recycled list of rows is driven by UtilScrollViewCustom through releaseContent and fillContent.
 * Picking a row marks that mail read, shows its body and enables deletion. Deleting or reopening
 * fetches the list again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailPopup : MonoBehaviour {

	/// <summary>
	/// Vertical spacing of rows, used both for placing rows and for sizing the scroll container.
	/// </summary>
	private const int ITEM_HEIGHT = 62;
	private const int BOUND_SIZE = 5;

	/// <summary>
	/// True from Awake until OnDestroy or Reset, so other code can tell whether this popup is
	/// alive.
	/// </summary>
	public static bool HoldCheck;

	public GameObject baseContent;
	public GameObject loadingContent;
	public GameObject emptyContent;
	public MailContent mailContent;
	public UILabel unreadLabel;
	public UIButton deleteButton;

	/// <summary>
	/// Mail list sorted newest first; row index N shows mMails[N].
	/// </summary>
	private List<BaseMail> mMails;
	/// <summary>
	/// The mail whose row toggle is on. adjustMail clears it whenever the list is rebuilt.
	/// </summary>
	private BaseMail selectedItem;

	public UIScrollView scrollView;
	public UIWidget itemContainer;
	public List<GameObject> pool;

	private UtilScrollViewCustom scrollControl;

	public static void Reset() {
		HoldCheck = false;
	}

	void Awake() {
		HoldCheck = true;
		// Clones pool[0] until the pool holds 17 rows, so the pool needs at least one entry in the
		// inspector. Clones start inactive until fillContent uses them.
		int inactivePool = 17 - pool.Count;
		for (int i = 0; i < inactivePool; i++) {
			GameObject item = UtilGeneral.ShowPrefab(pool[0], itemContainer.transform);
			item.SetActive(false);
			pool.Add(item);
		}

		// Starts the first fetch. Start requests the list again.
		adjustData();
	}

	void OnDestroy() {
		HoldCheck = false;
	}

	// Use this for initialization
	void Start () {
		adjustData ();
	}

	public void closeMailPopup() {
		// Stops any pending fetch so onGetMails does not run on a destroyed popup.
		MailGetter.GetInstance().cancelGetMail();
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	// MAIN FUNCTION ------------------------------------------------------------------------------
	private void releaseContent (GameObject content, int index) {
		content.name = "Block Reserve";
		content.SetActive(false);
	}

	private void fillContent (GameObject content, int index) {
		content.name = "Block " + index;
		content.SetActive(true);
		// Rows stack downward from the container's origin: index 3 sits at y = -62 * 3 = -186.
		content.transform.localPosition = new Vector3(0, -ITEM_HEIGHT * index, 0);

		MailPopupItemMail mailContent = content.GetComponent<MailPopupItemMail>();
		mailContent.setData(mMails[index]);
		mailContent.refresh();

		UIToggle toggle = content.GetComponent<UIToggle>();
		if (selectedItem == mMails[index]) {
			toggle.value = true;
		}
		else {
			// optionCanBeNone is raised for a moment so a grouped toggle can be switched off, then
			// restored so the group again keeps one option on.
			toggle.optionCanBeNone = true;
			toggle.value = false;
			toggle.optionCanBeNone = false;
		}

		// Set replaces earlier handlers, so a recycled row never gets duplicate onChange
		// callbacks.
		EventDelegate.Set(toggle.onChange, onToggleChange);
	}

	public void deleteMail() {
		if (selectedItem == null) {
			return;
		}

		// Removes the mail from the local cache, asks the server to delete it, then refetches so
		// the list and the selection are rebuilt.
		MailGetter.GetInstance().deleteSpecificMail(selectedItem.collID);

		MailRequestHandler.DeleteUserMails(selectedItem.collID);
		
		adjustData();
	}

	private void onToggleChange () {
		UIToggle toggle = UIToggle.current;

		// Only the toggle being switched on matters; the matching switch-off in the group is
		// ignored.
		if (toggle.value) {
			MailPopupItemMail data = toggle.GetComponent<MailPopupItemMail>();
			selectedItem = data.getData();

			emptyContent.SetActive(false);
			mailContent.gameObject.SetActive(true);
			deleteButton.gameObject.SetActive(true);

			//mark mail as read
			MailGetter.GetInstance().readMail(selectedItem.collID);
			// Sets the flag locally as well, so the row's unread icon disappears right away in the
			// refresh below.
			selectedItem.read = true;
			data.refresh();
			
			adjustUnread();
			mailContent.AdjustContents(selectedItem);
		}
	}
	
	private void adjustData() {
		// A true result means the current view can stay on screen. A false result swaps in the
		// loading view until onGetMails answers.
		bool still_show_original = MailGetter.GetInstance().getUserMail(onGetMails, false);

		if(!still_show_original) {
			baseContent.SetActive(false);
		  loadingContent.SetActive (true);
		}
	}

	private void onGetMails (List<BaseMail> mails) {
		// A null list means the data is not ready yet. The popup stays in loading and tries again
		// later through waitAdjustData.
		if(mails == null) {
		  	baseContent.SetActive(false);
		  	loadingContent.SetActive (true);
		  	StartCoroutine(waitAdjustData());
		  	return;
		}
		else {
			baseContent.SetActive(true);
			loadingContent.SetActive (false);
		}

		mMails = mails;
		mMails.Sort(compareMailsTimestamp);
		adjustMail();
	}

	private static int compareMailsTimestamp(BaseMail a, BaseMail b){
		// Descending order: timestamps 200 and 100 sort as 200, then 100.
		return b.timestamp.CompareTo(a.timestamp);
	}

	private IEnumerator waitAdjustData() {
		ActionRequest act = ActionRequest.GetInstance();
		// Checks once per frame until ActionRequest reports its data ready, then fetches again.
		do {
			yield return null;
		} while (!act.isRequestDataReady());
		adjustData();
	}

	private void adjustMail () {
		// Each rebuild starts with no selection, showing the empty placeholder and hiding the body
		// and the delete button.
		selectedItem = null;
		emptyContent.SetActive(true);
		mailContent.gameObject.SetActive(false);
		deleteButton.gameObject.SetActive(false);

		// The scroll control is built once with the pool and both callbacks. Later rebuilds only
		// change its item count.
		if (scrollControl == null) {
			UIPanel panel = scrollView.GetComponent<UIPanel>();
			scrollControl = new UtilScrollViewCustom(panel, mMails.Count, BOUND_SIZE, ITEM_HEIGHT,
				pool, releaseContent, fillContent);
			scrollControl.adjustView();

		} else {
			scrollControl.adjustContentCount(mMails.Count);
		}

		// The container is at least 410 tall: 10 mails give 620, 5 mails give 310, which is raised
		// to 410.
		itemContainer.GetComponent<UIWidget>().height = Mathf.Max(410, ITEM_HEIGHT * mMails.Count);
		// After each drag the scroll control refills the rows that came into view.
		scrollView.onDragFinished = scrollControl.adjustView;
		scrollView.UpdateScrollbars(true);
		scrollView.ResetPosition();

		adjustUnread();
	}

	private void adjustUnread() {
		int unread = MailGetter.GetInstance().getUnreadMail();
		// The unread label is shown only when there is at least one unread mail.
		if (unread > 0) {
			unreadLabel.gameObject.SetActive(true);
			unreadLabel.text = string.Format(Localization.Get("0000 Mail - Unread"), UtilTextFormat.FormatNumber(unread));
		}
		else {
			unreadLabel.gameObject.SetActive(false);
		}
	}
}
