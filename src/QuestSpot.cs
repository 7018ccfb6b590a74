/*
 * Shows one quest slot in one of three blocks, locked, available or done, chosen from the user's
 * quest progress and level. InitFind looks up the child objects by name and must run before
 * setQuest when the fields are not assigned. setQuest hides the slot for a null quest and returns
 * the button of the shown block so the caller can wire it, or null when the slot is locked or
 * hidden.
 */
using UnityEngine;

public class QuestSpot : MonoBehaviour {

	public UnityEngine.GameObject blockNew;
	public UnityEngine.GameObject blockAvailable;
	public UnityEngine.GameObject blockOngoing;
	public UISprite spriteBackground;
	public UISprite spriteIcon;
	public UISprite spriteType;

	public UnityEngine.GameObject blockDone;

	public UnityEngine.GameObject blockLocked;
	public UILabel labelMinLevel;

	public void InitFind () {
		blockNew = transform.Find("Icon New").gameObject;

		blockAvailable = transform.Find("Block Quest - Available").gameObject;
		blockDone = transform.Find("Block Quest - Done").gameObject;
		blockLocked = transform.Find("Block Quest - Locked").gameObject;

		blockOngoing = blockAvailable.transform.Find("Icon Ongoing").gameObject;
		spriteBackground = blockAvailable.transform.Find("Block Background").GetComponent<UISprite>();
		spriteIcon = blockAvailable.transform.Find("Icon Quest").GetComponent<UISprite>();
		spriteType = blockAvailable.transform.Find("Icon Type Quest").GetComponent<UISprite>();

		labelMinLevel = blockLocked.transform.Find("Label Level").GetComponent<UILabel>();		
	}

	public void TransferUtilLocalizer () {
		labelMinLevel.registerToUtilLocalizer(false);
	}

	public UIButton setQuest (BaseUserSelf.QuestActive active) {
		UIButton buttonDone = null;
		if (active == null) {
			this.gameObject.SetActive(false);
		}
		else {
			this.gameObject.SetActive(true);
			
			var UserData = UserSelf.GetInstance ();
			string questID = active.questID;
			string questType = SystemQuest.GetInstance().getSystemQuestDataById(questID).type;
			int state = UserData.getQuestState(active.conditions);
			int minLevel = SystemQuest.GetInstance().getSystemQuestDataById(questID).minLevel;
			
			int currentState = state;
			// Level decides between locked and available: with minLevel 3, state 0 at level 5
			// becomes 1, and state 1 at level 2 becomes 0; state 2 is kept.
			if (currentState == 0 && UserData.level >= minLevel) currentState = 1;
			else if (currentState == 1 && UserData.level < minLevel) currentState = 0;
			bool viewed =  UserPersistence.GetInstance().quest.isQuestViewed(questID);
			// The New icon shows on any slot that is not locked and whose quest has not been
			// viewed.
			blockNew.SetActive(currentState != 0 && !viewed);
			switch(currentState) {
				// locked
			case 0:
			{
				blockAvailable.SetActive(false);
				blockDone.SetActive(false);
				blockLocked.SetActive(true);
				
				labelMinLevel.text = string.Format( Localization.Get("0000 General - Level"), UtilTextFormat.FormatNumber(minLevel));
			}
			break;
				// ongoing
			case 1:
			{
				blockAvailable.SetActive(true);
				blockDone.SetActive(false);
				blockLocked.SetActive(false);
				
				spriteBackground.spriteName = getQuestColor(questType);
				spriteIcon.spriteName = getQuestIcon(questType);
				spriteType.spriteName = getQuestType(active.type);
				
				// The ongoing icon follows the raw state, so a slot made available only by level
				// shows without it.
				blockOngoing.SetActive(state == 1);

				buttonDone = blockAvailable.GetComponent<UIButton>();
				// The button's normal sprite matches the colour block chosen above for the quest
				// type.
				buttonDone.normalSprite = spriteBackground.spriteName;
				break;
			}
				// done
			case 2:
			{
				blockAvailable.SetActive(false);
				blockDone.SetActive(true);
				blockLocked.SetActive(false);

				buttonDone = blockDone.GetComponent<UIButton>();
				break;
			}
			}
		}
		// Stays null for a hidden or locked slot.
		return buttonDone;
	}

	private string getQuestIcon (string questType) {
		switch(questType)
		{
			case "activity": return "quest_icon_spot_activity";
			case "challenge": return "quest_icon_spot_challenge";
			case "match": return "quest_icon_spot_match";
			default: return "quest_icon_spot_default";
		}
	}

	private string getQuestColor (string questType) {
		switch(questType)
		{
			case "activity": return "quest_block_regular_01";
			case "challenge": return "quest_block_regular_02";
			// Match quests and unknown types share the plain block.
			default: return "quest_block_regular";
		}
	}

	private string getQuestType (string activeType) {
		switch(activeType)
		{
			case "linear": return "icon_main_quest";
			case "side": return "icon_side_quest";
			// Other quest kinds get no type icon.
			default: return string.Empty;
		}
	}
}
