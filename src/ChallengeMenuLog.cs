/*
 * Shows the user's challenge history as a vertical list with win and loss totals. While no logs
 * are cached, refresh shows a loading panel and starts a fetch. The fetch callback stores the logs
 * and calls refresh again, which then shows the list. clearDataLogs drops the cache so the next
 * refresh fetches again, and OnDisable cancels a pending callback.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMenuLog : MonoBehaviour {
	private const int ITEM_HEIGHT = 72;
	public ChallengeScreen screen;
	
	public UIScrollView logScrollView;
	public Transform logContainer;
	
	public GameObject noLog;
	public UILabel wonLabel;
	public UILabel lostLabel;
	
	public GameObject baseContent;
	public GameObject loadingContent;
	
	public List<ChallengeItemLog> logList;

	private UserSelf user;
	private List<BaseChallengeLog> dataLogs;
	private bool isInit;

	private void Awake() {
		user = UserSelf.GetInstance();
		isInit = true;
	}
	
	private void OnEnable() {
		screen.footer.showCurrency(1);
		refresh();
	}

	private void OnDisable() {
		ActionRequest.GetInstance().cancelSideLoading(onGetDataLogs);
	}

	private void adjustLogList() {
		if(!isInit)
			return;

		// This first reset runs even when no logs are cached yet.
		logScrollView.ResetPosition();

		if(dataLogs == null)
			return;

		// logList[0] is the template and existing clones are reused; clones are only ever added, never
		// removed, and the extras are hidden.
		for(int i=logList.Count; i<dataLogs.Count; i++) {
			ChallengeItemLog item = UtilGeneral.ShowPrefab(logList[0].gameObject, logContainer)
				.GetComponent<ChallengeItemLog>();
			logList.Add(item);
		}

		int j = 0;
		for(; j < dataLogs.Count; j++) {
			logList[j].gameObject.SetActive(true);
			// Rows stack downward by ITEM_HEIGHT: row 3 sits at y = -216.
			logList[j].transform.localPosition = new Vector3(0, j * -ITEM_HEIGHT);
		}
		for(; j<logList.Count; j++) {
			logList[j].gameObject.SetActive(false);
		}

		// Reset again once the rows are placed, so the scroll view uses the new layout.
		logScrollView.ResetPosition();
	}

	private void adjustLogs() {
		if(!isInit || dataLogs == null)
			return;
		
		wonLabel.text = UtilTextFormat.FormatNumber(user.challenge.numWin);
		lostLabel.text = UtilTextFormat.FormatNumber(user.challenge.numLose);

		for(int i=0; i<dataLogs.Count; i++) {
			logList[i].setLogData(dataLogs[i]);
			logList[i].refresh();
		}
		
		if(dataLogs.Count > 0) {
			noLog.SetActive(false);
		}
		else {
			noLog.SetActive(true);
		}
		
		logScrollView.UpdateScrollbars(true);
	}
	
	private IEnumerator getDataLogs() {
		// The request is sent one frame after refresh started the coroutine.
		yield return null;
		
		ChallengeRequestHandler.GetChallengeLogs(onGetDataLogs);
	}
	
	private void onGetDataLogs(string type, JObject result) {
		// Expects a pvplogs array in the response. The logs are stored before refresh is called,
		// so the second pass takes the loaded branch.
		dataLogs = result["pvplogs"].ToObject<List<BaseChallengeLog>>();
		refresh();
	}
	
	public void refresh() {
		// With no cached logs this starts a new fetch each time it is called.
		if(dataLogs == null) {
			baseContent.SetActive(false);
			loadingContent.SetActive(true);
			
			StartCoroutine(getDataLogs());
		}
		else {
			baseContent.SetActive(true);
			loadingContent.SetActive(false);
		}
		
		adjustLogList();
		adjustLogs();
	}

	public void clearDataLogs() {
		// The next refresh shows the loading panel and fetches again.
		dataLogs = null;
	}
}
