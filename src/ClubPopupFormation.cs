/*
 * Popup for picking one of a club's allowed formations. Each allowed formation uses the fixed
 * toggle at its position in FORMATION_CODE, laid out in a three-column grid in list order.
 * indexMapping turns the chosen toggle back into the caller's list index, which accept passes to
 * the callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubPopupFormation : MonoBehaviour {
	
	public ClubScreen screen;
	
	public List<UIToggle> formationList;
	public List<GameObject> activeObject;
	
	/// <summary>
	/// Key is the toggle index in FORMATION_CODE; value is the index in the caller's list.
	/// </summary>
	private Dictionary<int, int> indexMapping;
	private const int CONTENT_WIDTH = 290;
	private const int CONTENT_HEIGHT = 202;
	private int selectedIndex;
	
	private OnAccept onAccept;
	public delegate void OnAccept(int selected);
	
	private static readonly string[] FORMATION_CODE = {"3-4-3",
													   "3-5-2",
													   "4-3-3",
													   "4-4-2",
													   "5-3-2",
													   "5-4-1"};
	
	#region Public Method
	public void show(List<string> formationStr, int selectedFormation, OnAccept accept) {
		gameObject.SetActive(true);
		selectedIndex = selectedFormation;
		indexMapping = new Dictionary<int, int>();
		
		foreach(UIToggle toggle in formationList) {
			toggle.gameObject.SetActive(false);
		}
		
		int newSelectedFormation = -1;
		for (int i = 0; i < formationStr.Count; i++) {
			string formation = formationStr[i];
			int codeIndex = UtilGeneral.GetArrayIndex(FORMATION_CODE, formation);
			indexMapping.Add(codeIndex, i);
			UIToggle toggle = formationList[codeIndex];
			GameObject activeLabel = activeObject[codeIndex];
			// Grid cell by list order: i = 4 lands in column 1, row 1, at (290, -202).
			toggle.transform.localPosition = new Vector3(CONTENT_WIDTH * (i % 3),
														 -CONTENT_HEIGHT * Mathf.FloorToInt(i / 3f),
														 0);
			toggle.gameObject.SetActive(true);
			activeLabel.SetActive(false);
			
			if (i == selectedFormation) {
				newSelectedFormation = codeIndex;
			}
		}
		
		activeObject[newSelectedFormation].SetActive(true);
		formationList[newSelectedFormation].value = true;
		
		onAccept = accept;
	}
	
	/// <summary>
	/// Only the toggle turning on updates selectedIndex. hide closes the popup without calling
	/// back, so the caller's formation is unchanged.
	/// </summary>
	public void onChoose() {
		UIToggle toggle = UIToggle.current;
		if (toggle.value) {
			int codeIndex = formationList.IndexOf(toggle);
			selectedIndex = indexMapping[codeIndex];
		}
	}
	
	public void hide() {
		gameObject.SetActive(false);
	}
	
	public void accept() {
		onAccept(selectedIndex);
		gameObject.SetActive(false);
	}
	#endregion
}
