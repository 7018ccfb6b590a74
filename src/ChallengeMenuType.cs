/*
 * Lays out one toggle per configured challenge category in a two-column grid, lets the player pick
 * one they have unlocked, and submits that choice. Awake caches the user and the category list.
 * OnEnable and refresh rebuild the grid and reset every toggle, and the footer action stays
 * disabled until onToggleChange accepts a category whose unlockGen the user's generation meets.
 * setChallengeType sends the selected code; on "#0" it resets the cached challenge data and
 * rebuilds the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class ChallengeMenuType : MonoBehaviour {
	private const int ROW_COUNT = 2;
	private const int ITEM_WIDTH = 440;
	private const int ITEM_HEIGHT = 190;
	public ChallengeScreen screen;
	public Transform typeContainer;
	public List<ChallengeItemType> typeList;
	private UserSelf user;
	private List<BaseSystemConfig.ChallengeCategories> dataType;
	private BaseSystemConfig.ChallengeCategories selectedData;
	private bool isInit;
	private void Awake () {
		user = UserSelf.GetInstance();
		dataType = SystemConfig.GetInstance().config.confActivity.challenge.categories;
		isInit = true;
	}
	private void OnEnable () {
		refresh();
	}
	private void adjustTypeList () {
		// Until Awake has cached dataType, both layout steps do nothing.
		if (!isInit) {
			return;
		}
		// Clones typeList[0] as a template until there is one item per category, so typeList must
		// hold at least one item set in the inspector.
		for (int i=typeList.Count; i<dataType.Count; i++) {
			GameObject item = UtilGeneral.ShowPrefab(typeList[0].gameObject, typeContainer);
			ChallengeItemType comp = item.GetComponent<ChallengeItemType>();
			typeList.Add(comp);
		}
		int j;
		for (j=0; j<dataType.Count; j++) {
			typeList[j].gameObject.SetActive(true);
			// The column is j%2 and the row is j/2, so item 3 lands at (440, -190): the second
			// column of the second row.
			typeList[j].transform.localPosition = new Vector3(
				(float)(j%ROW_COUNT*ITEM_WIDTH),
				(float)(j/ROW_COUNT*-ITEM_HEIGHT)
			);
		}
		// Items beyond the category count are hidden rather than destroyed, so a later, longer
		// list can reuse them.
		for (; j<typeList.Count; j++) {
			typeList[j].gameObject.SetActive(false);
		}
	}
	private void adjustTypes () {
		if (!isInit) {
			return;
		}
		selectedData = null;
		for (int i=0; i<dataType.Count; i++) {
			typeList[i].setType(dataType[i]);
			typeList[i].refresh();
			UIToggle obj = typeList[i].GetComponent<UIToggle>();
			// Allowing none for a moment lets the toggle be forced off; turning it back off stops
			// the player from clearing a toggle once one is chosen.
			obj.optionCanBeNone = true;
			obj.value = false;
			obj.optionCanBeNone = false;
			// Set replaces any earlier handler, so calling refresh again does not stack callbacks.
			EventDelegate.Set(obj.onChange, onToggleChange);
		}
		screen.footer.disableAction();
	}
	private void onToggleChange () {
		// Only the toggle that turns on is handled; the one switching off in the same change is
		// ignored.
		if (UIToggle.current.value) {
			selectedData = UIToggle.current.GetComponent<ChallengeItemType>().getType();
			if (user.generation >= selectedData.unlockGen) {
				screen.footer.enableAction();
			} else {
				selectedData = null;
				screen.footer.disableAction();
			}
		}
	}
	public void refresh () {
		adjustTypeList();
		adjustTypes();
	}
	public void setChallengeType () {
		if (selectedData == null) {
			return;
		}
		ChallengeAction challengeAction = ChallengeAction.GetInstance();
		JObject result = challengeAction.setChallengeType(selectedData.code);
		string errorCode = (string) result["error"];
		switch (errorCode) {
		case "#0":
			ChallengeDataGetter.GetInstance().reset();
			refresh();
			break;
		default:
			GeneralPopup.ShowErrorLocalize("0000 Error - Title", errorCode, "0000 Confirmation - OK");
			break;
		}
	}
}
