/*
 * Drives a single shortcut button on a quest's details. showHotlink maps the quest category string
 * to a target scene. It then decides whether the link is locked, by club membership, by the
 * configured regeneration level, or by a named feature lock. Finally it shows lock text, wires the
 * button to quickLink, or hides the button. showDirect instead shows the button with
 * caller-supplied text and handler and clears any forced lock. sceneLink and forceHomeFocus are
 * what quickLink reads on click, and resetLink clears both whenever no link should be followed.
 */
using UnityEngine;

public class ButtonHotlink : MonoBehaviour
{
	public UIButton directButton;
	public UILabel directLabel;
    public UILabel directLockLabel;
    public FeatureLock directLock;

	[HideInInspector]
	public string sceneLink;
	/// <summary>
	/// Set to a value other than NONE only for "submitinterviewanswer", to choose the home tab on
	/// arrival.
	/// </summary>
	HomeScrollMenu.Menu forceHomeFocus;


    public void resetLink()
    {
        sceneLink = string.Empty;
        forceHomeFocus = HomeScrollMenu.Menu.NONE;
    }

    public void hideButton()
    {
        directButton.gameObject.SetActive(false);
    }

    public void showDirect(string text, EventDelegate.Callback onClick, EventDelegate.Callback addedCallback = null)
    {
        directButton.gameObject.SetActive(true);
        // Clears any forced lock left by an earlier showHotlink call, so the direct action is not
        // shown as locked.
        directLock.forceLock(false);

        directLabel.text = text;
        // EventDelegate.Set replaces every existing handler, and Add appends the extra one so it
        // runs after onClick.
        EventDelegate.Set(directButton.onClick, onClick);
        if (addedCallback != null)
        {
            EventDelegate.Add(directButton.onClick, addedCallback);
        }
    }
	
	public void showHotlink(string questCategory, EventDelegate.Callback addedCallback)
	{
        // Resetting first means an unmatched category leaves no stale scene or home focus from a
        // previous quest.
        resetLink();

		bool isAble = false;
        bool needClub = false;
        bool needLevel = false;


		// Categories not listed keep isAble false, so the button is hidden further down.
		switch(questCategory)
		{
		//  open sport lab
		case "usesportslab":
			isAble = true;
            sceneLink = "0601 Lottery Screen";
			break;
		// card
		case "useskillcard":
		case "addcardexp":
        case "doevolvecard":
            isAble = true;
			sceneLink = "0801 Skill Card Screen";
			break;
		// equipment
		case "useequipment":
        case "repairequipment":
        case "fuseequipment":
			isAble = true;
			sceneLink = "0701 Equipment Screen";
			break;
		// training
        case "dotrainstats":
			isAble = true;
			sceneLink = "0301 Training Screen";
			break;
		// consumables
		case "useconsumable":
			isAble = true;
			sceneLink = "2401 Goods Screen";
			break;
		case "startsidejob":
        case "checkcompletedsidejobs":
			isAble = true;
			sceneLink = "1501 Sidejob Screen";
			break;
		case "doregeneration":
			isAble = true;
            needLevel = true;
			sceneLink = "0201 Home Screen";
			break;
		case "watchmatch":
			isAble = true;
            needClub = true;
			sceneLink = "1201 Competition Screen";
			break;
		case "submitinterviewanswer":
			isAble = true;
            needClub = true;
			sceneLink = "0201 Home Screen";
			forceHomeFocus = HomeScrollMenu.Menu.MATCH;
			break;
		case "suggestclubformationlineup":
		case "setshirtnumberself":
		case "dosigncontractraisesalary":
			isAble = true;
            needClub = true;
			sceneLink = "1101 Club Screen";
			break;
		case "buyshopequipments":
			isAble = true;
			sceneLink = "1301 Shop Equipment Screen";
			break;
		case "dochallenge":
			isAble = true;
			sceneLink = "0401 Challenge Screen";
			break;
        case "claimrewards":
			isAble = true;
			sceneLink = "0501 Quest Screen";
			break;
		}


        // Club-gated links lock whenever the user's clubID is null or empty.
        if (needClub)
        {
            bool clubReady = !string.IsNullOrEmpty(UserSelf.GetInstance().clubDetails.clubID);
            directLock.forceLock(!clubReady);
            if (!clubReady)
            {
                directLock.infoLabel.text = Localization.Get("0501 Details - Club Lock");
            }
        }
        else if (needLevel)
        {
            // For example, with regenLvl 10 and a user at level 9, setLevel is false, so the lock
            // is forced and the text shows the required level 10.
            int level = SystemConfig.GetInstance().config.confCharExp.regenLvl;
            bool setLevel = UserSelf.GetInstance().level >= level;
            directLock.forceLock(!setLevel);
            if(!setLevel)
            {
                directLock.infoLabel.text = string.Format(Localization.Get("0000 General - Level"), UtilTextFormat.FormatNumber((long)level));
            }
        }
        else
        {
            // For all other categories the forced lock is cleared first. The named feature lock is
            // then applied only if the category maps to a feature. Categories such as
            // "dotrainstats", "usesportslab" and "claimrewards" map to none and stay unlocked.
            directLock.forceLock(false);

            string featureName = string.Empty;

            switch (questCategory)
            {
                // card
                case "useskillcard":
                    featureName = "card";
                    break;
                case "addcardexp":
                    featureName = "card_levelup";
                    break;
                case "doevolvecard":
                    featureName = "card_evolve";
                    break;
                case "useequipment":
                case "repairequipment":
                    featureName = "equipments";
                    break;
                case "fuseequipment":
                    featureName = "equipment_fuse";
                    break;
                case "useconsumable":
                    featureName = "consumables";
                    break;
                case "startsidejob":
                case "checkcompletedsidejobs":
                    featureName = "sidejobs";
                    break;
                case "buyshopequipments":
                    featureName = "shop_equipments";
                    break;
                case "dochallenge":
                    featureName = "challenge";
                    break;
            }

            if (!string.IsNullOrEmpty(featureName))
            {
                directLock.setLock(featureName);
            }
        }

		if (isAble)
		{
            directButton.gameObject.SetActive(true);

            // When locked, the button stays visible with a per-category lock text such as "0501
            // Details - Lock useskillcard". The link is cleared, and onClick is not rewired in
            // this branch.
            if (directLock.isLocked)
            {
                directLockLabel.text = Localization.Get(string.Format("0501 Details - Lock {0}", questCategory));
                resetLink();
            }
            else
            {
                directLabel.text = Localization.Get(string.Format("0501 Details - Link {0}", questCategory));
                // quickLink runs first, then addedCallback if one was given.
                EventDelegate.Set(directButton.onClick, quickLink);
                if (addedCallback != null)
                {
                    EventDelegate.Add(directButton.onClick, addedCallback);
                }
            }
		}
		else
		{
			directButton.gameObject.SetActive(false);
            resetLink();
		}
	}

	private void quickLink()
	{
		// The home tab focus is stored in HomeScreen.NextFocusTab only when the target is the home
		// scene and a focus was chosen, before the scene change is requested.
		if(sceneLink == "0201 Home Screen" && forceHomeFocus != HomeScrollMenu.Menu.NONE)
		{
			HomeScreen.NextFocusTab = forceHomeFocus;
		}
		ChangeScene.Go(sceneLink);
	}
}
