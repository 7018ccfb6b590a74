/*
 * Shows one challenge category as a tile. While the user's generation is below the category's
 * unlock generation it shows a locked panel naming that generation; otherwise it shows the name,
 * icon, required stats and description. setType stores the category and refresh draws it. OnEnable
 * calls refresh, so a category set on an inactive tile is drawn when the tile becomes active, but
 * one set on an active tile needs an explicit refresh. A separate active marker shows on the
 * category that matches the user's current challenge type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeItemType : MonoBehaviour {
	public Transform availableContainer;		// Container when challenge type is available
	public Transform lockedContainer;			// Container when challenge type is locked
	public GameObject activeObject;				// UI widget when challenge type is active
	
	public UILabel nameLabel;					// Label name of challenge type
	public UITextureSwitcher iconTexture;		// Texture icon of challenge type

	public List<UILabel> statsLabel;			// List of stats label as requirements
	public UILabel descLabel;					// Description label
	public UILabel lockedDescLabel;				// Locked description label

	private UserSelf user;
	private BaseSystemConfig.ChallengeCategories mType;
	
	private bool isInit;
	
	/// <summary>
	/// Editor-only wiring that finds each child by name and fills exactly four stats labels. Each
	/// named child must exist: Transform.Find returns null otherwise, and the chained .gameObject
	/// or GetComponent call then throws.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind() {
		availableContainer = transform.Find("Type Content - Available");
		lockedContainer = transform.Find("Type Content - Locked");
		activeObject = transform.Find("Icon Type Active").gameObject;
		
		nameLabel = availableContainer.Find("Label Challenge Type").GetComponent<UILabel>();
		iconTexture = availableContainer.Find("Texture Challenge Type").GetComponent<UITextureSwitcher>();
		
		Transform statsContainer = availableContainer.Find("Block Stats Req");
		statsLabel = new List<UILabel>();
		for(int i=1; i<=4; i++) {
			statsLabel.Add(statsContainer.Find("Label Stats "+i).GetComponent<UILabel>());
		}
		descLabel = availableContainer.Find("Label Challenge Description").GetComponent<UILabel>();
		lockedDescLabel = lockedContainer.Find("Label Locked").GetComponent<UILabel>();
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		// Uses the label fields InitFind fills, so those must be assigned before this runs.
		nameLabel.registerToUtilLocalizer(false);
		descLabel.registerToUtilLocalizer(false);
		lockedDescLabel.registerToUtilLocalizer(false);

		foreach(UILabel label in statsLabel) {
			label.registerToUtilLocalizer(false);
		}
	}
	
	private void Awake() {
		user = UserSelf.GetInstance();
		
		isInit = true;
	}
	
	private void OnEnable() {
		refresh();
	}
	
	public void setType(BaseSystemConfig.ChallengeCategories type) {
		mType = type;
	}
	
	public BaseSystemConfig.ChallengeCategories getType() {
		return mType;
	}
	
	public void refresh() {
		// Nothing is drawn until Awake has cached the user and setType has supplied a category.
		if(!isInit || mType == null)
			return;
		
		// Example: generation 2 with unlockGen 3 shows the locked panel; generation 3 shows the
		// available one.
		if(user.generation < mType.unlockGen) {
			availableContainer.gameObject.SetActive(false);
			lockedContainer.gameObject.SetActive(true);
			
			string txtFormat = Localization.Get("0401 Type - Label Req Gen");
			lockedDescLabel.text = string.Format(txtFormat, UtilTextFormat.FormatNumber(mType.unlockGen));
		}
		else {
			availableContainer.gameObject.SetActive(true);
			lockedContainer.gameObject.SetActive(false);

			nameLabel.text = Localization.Get(string.Format("0401 Type - Name {0}", mType.code));
			iconTexture.loadTexture(string.Format("challenge_image_{0}_02", mType.code));
			
			// Collects the union of stats across all actions in first-seen order: actions with
			// stats [a, b] and [b, c] give a, b, c.
			List<string> stats = new List<string>();
			
			foreach(KeyValuePair<string, BaseSystemConfig.ChallengeActionData> action in mType.actions) {
				foreach(string att in action.Value.stats) { 
					if(!stats.Contains(att))
						stats.Add(att);
				}
			}

			int countStats = stats.Count;
			// Stats beyond the number of labels are not shown, and labels beyond the stats are
			// blanked. With three stats and four labels, the fourth label is emptied.
			for(int i=0; i<statsLabel.Count; i++) {
				if(i < countStats) {
					statsLabel[i].text = stats[i].ToUpper();
				}
				else {
					statsLabel[i].text = string.Empty;
				}
			}
			
			string txtDesc = Localization.Get(string.Format("0401 Type - Desc {0}", mType.code));
			descLabel.text = txtDesc;
		}
		
		// This check runs in both branches, so a locked category still shows the active marker if
		// it is the user's set type.
		if(user.challenge.setType == mType.code) {
			activeObject.SetActive(true);
		}
		else {
			activeObject.SetActive(false);
		}
	}
}
