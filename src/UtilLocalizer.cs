/*
 * Inspector-configured component that, in Awake, sets the text of paired NGUI labels from
 * localization keys. It also offers editor checks that each label under it is listed by exactly
 * one localizer. listPairs ties a label to a key, while listCodeLabels only lists labels for
 * coverage, and Awake leaves them alone. Nested UtilLocalizer components take precedence:
 * validation reports labels a child also claims, cleanChildDuplicate strips them from this one,
 * and getAssignedLabels gathers labels through the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilLocalizer : MonoBehaviour {
	[System.Serializable]
	public class LocalizePair {
		public UILabel label;
		public string keyLocalize;
	}

	public List<LocalizePair> listPairs;
	public List<UILabel> listCodeLabels;

	/// <summary>
	/// Logs each problem and returns false if any are found. Both lists empty ends the check early.
	/// Otherwise it flags pairs with a null label or empty key, labels in both lists, labels a
	/// descendant localizer already lists, and repeats within either list.
	/// </summary>
	public bool validateList() {
		Debug.LogWarning("==== Validating UtilLocalizer List ====");
		bool valid = true;
		if(listPairs == null || listPairs.Count == 0) {
			if(listCodeLabels == null || listCodeLabels.Count == 0) {
				valid = false;
				Debug.LogError("Empty List!");
			}
		}

		if(valid) {
			List<UILabel> listChildLabels = new List<UILabel>();
			// GetComponentsInChildren also returns this component, hence the != this check that
			// keeps its own labels out of the child list.
			UtilLocalizer[] localizers = this.GetComponentsInChildren<UtilLocalizer>(true);
			foreach(UtilLocalizer localizer in localizers) {
				if(localizer != this)
					listChildLabels.AddRange(localizer.getAssignedLabels());
			}

			if(listPairs != null) {
				for(int i = 0, iLen = listPairs.Count; i < iLen; i++) {
					LocalizePair pair = listPairs[i];
					if(pair.label == null || string.IsNullOrEmpty(pair.keyLocalize)) {
						valid = false;
						Debug.LogError("[listPairs] Invalid Element in index : " + i);
					}

					if(listCodeLabels != null && pair.label != null && listCodeLabels.IndexOf(pair.label) != -1) {
						valid = false;
						Debug.LogError("Multiple Label Listing : " + pair.label.name + "[Index(Pair) " + i + "][Index(Code) " + listCodeLabels.IndexOf(pair.label) + "]", pair.label);
					}

					if(listChildLabels.Contains(pair.label)) {
						valid = false;
						Debug.LogError("Multiple Label Listing : " + pair.label.name + "[Index(Pair) " + i + "][Sub UtilLocalizer]", pair.label);
					}

					for(int h = i + 1, hLen = listPairs.Count; h < hLen; h++) {
						LocalizePair hpair = listPairs[h];
						if(pair.label != null && pair.label == hpair.label) {
							valid = false;
							Debug.LogError("Multiple Label Listing : " + pair.label.name + "[Index(Pair) " + i + "][Index(Pair) " + h + "]", pair.label);
						}
					}

					foreach(LocalizePair jpair in listPairs) {
						if(pair != jpair && pair.label != null && pair.label == jpair.label) {
							valid = false;
							Debug.LogError("Multiple Label Listing : " + pair.label.name + "[Index(Pair) " + i + "][Index(Pair) " + listPairs.IndexOf(jpair) + "]", pair.label);
						}
					}
				}
			}

			if(listCodeLabels != null) {
				for(int i = 0, iLen = listCodeLabels.Count; i < iLen; i++) {
					UILabel label = listCodeLabels[i];
					if(label == null) {
						valid = false;
						Debug.LogError("[listCodeLabels] Invalid Element in index : " + i);
					}

					if(listChildLabels.Contains(label)) {
						valid = false;
						Debug.LogError("Multiple Label Listing : " + label.name + "[Index(Code) " + i + "][Sub UtilLocalizer]", label);
					}

					for(int h = i + 1, hLen = listCodeLabels.Count; h < hLen; h++) {
						UILabel hlabel = listCodeLabels[h];
						if(label != null && label == hlabel) {
							valid = false;
							Debug.LogError("Multiple Label Listing : " + label.name + "[Index(Code) " + i + "][Index(Code) " + h + "]", label);
						}
					}
				}
			}
		}

		if(valid)
			Debug.Log("List is Valid!");
		Debug.LogWarning("==== Validation Ended ====");
		return valid;
	}

	/// <summary>
	/// Rebuilds listCodeLabels without its null entries; listPairs is left unchanged.
	/// </summary>
	public void cleanupListCodeLabels() {
		if(listCodeLabels == null || listCodeLabels.Count == 0)
			return;
		List<UILabel> listTemp = new List<UILabel>();
		foreach(UILabel label in listCodeLabels) {
			if(label != null)
				listTemp.Add(label);
		}
		listCodeLabels = new List<UILabel>(listTemp);
	}

	/// <summary>
	/// Collects non-null labels from both lists, then from every descendant localizer through their
	/// own calls. Because GetComponentsInChildren already returns grandchildren, a label can appear
	/// more than once, which the Contains and IndexOf lookups tolerate.
	/// </summary>
	public List<UILabel> getAssignedLabels() {
		List<UILabel> list = new List<UILabel>();
		if(listPairs != null) {
			foreach(LocalizePair pair in listPairs) {
				if(pair.label != null)
					list.Add(pair.label);
			}
		}
		if(listCodeLabels != null) {
			foreach(UILabel label in listCodeLabels) {
				if(label != null)
					list.Add(label);
			}
		}
		UtilLocalizer[] localizers = this.GetComponentsInChildren<UtilLocalizer>(true);
		foreach(UtilLocalizer localizer in localizers) {
			if(localizer != this)
				list.AddRange(localizer.getAssignedLabels());
		}
		return list;
	}

	/// <summary>
	/// Logs each UILabel under this object, inactive ones included, that no list here or in a
	/// descendant covers. The label is passed as context so it can be found in the editor.
	/// </summary>
	public void searchUnassignedLabels() {
		List<UILabel> list = this.getAssignedLabels();
		Debug.LogWarning("==== Searching Unassigned UILabel ====");
		UILabel[] labels = this.GetComponentsInChildren<UILabel>(true);
		foreach(UILabel label in labels) {
			if(list.IndexOf(label) == -1)
				Debug.Log(label.name, label);
		}
		Debug.LogWarning("==== Search Ended ====");
	}

	public void cleanChildDuplicate() {
		UtilLocalizer[] localizers = this.GetComponentsInChildren<UtilLocalizer>(true);
		List<UILabel> listChildLabels = new List<UILabel>();
		Debug.LogWarning("==== Cleaning ChildLocalizer Duplicate ====");
		foreach(UtilLocalizer localizer in localizers) {
			if(localizer != this)
				listChildLabels.AddRange(localizer.getAssignedLabels());
		}
		if(listChildLabels.Count == 0) {
			Debug.Log("No Child Duplicate Label");
		}
		else {
			for(int i = 0; i < listPairs.Count; i++) {
				UILabel checkObject = listPairs[i].label;
				if(listChildLabels.Contains(checkObject)) {
					Debug.Log("Deleting Pair [" + checkObject.name + "]", checkObject);
					// Decrementing i after RemoveAt makes the next pass check the element that
					// shifted into the removed slot.
					listPairs.RemoveAt(i--);
				}
			}
			for(int i = 0; i < listCodeLabels.Count; i++) {
				UILabel checkObject = listCodeLabels[i];
				if(listChildLabels.Contains(checkObject)) {
					Debug.Log("Deleting Code [" + checkObject.name + "]", checkObject);
					listCodeLabels.RemoveAt(i--);
				}
			}
		}

		Debug.LogWarning("==== Cleaning Ended ====");
	}

	/// <summary>
	/// A UILocalize on a paired label is destroyed so it cannot set its own text over this one.
	/// listPairs and every pair's label must be set, since both are dereferenced.
	/// </summary>
	void Awake() {
        foreach(LocalizePair pair in listPairs) {
			UILocalize locPair = pair.label.GetComponent<UILocalize>();
			if(locPair != null) {
				Destroy(locPair);
				Debug.LogWarning("Destroying UILocalize in : " + pair.label.name);
			}
			pair.label.text = Localization.Get(pair.keyLocalize);
		}
	}
}
