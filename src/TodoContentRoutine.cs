/*
 * Fills a routine-quest card: title, subtitle, texture, progress text and fill bar, and a reward
 * icon and count chosen by reward type. It also sets whether the progress block or the completed
 * block is visible.
 */
using UnityEngine;

public class TodoContentRoutine : MonoBehaviour
{
	public UISprite todoIcon;
	public UILabel titleLabel;
	public UILabel subtitleLabel;
	public UITextureSwitcher routineTexture;
	
	// Page Ongoing
	public UILabel progressLabel;
	public UISprite progressSprite;
	
	// Page Completed
	public UISprite rewardIcon;
	public UILabel rewardCountLabel;
	public GameObject blockProgress;
	public GameObject blockCompleted;
	
	public void setContent(string iconName, string title, string subtitle, string texname,
		int progressCurrent, int progressTarget, BaseReward reward, TodoContent.State state)
	{
		todoIcon.spriteName = iconName;
		titleLabel.text = title;
		subtitleLabel.text = subtitle;
		routineTexture.loadTexture(texname);
		
		progressLabel.text = string.Format(Localization.Get("0000 ToDo - Routine Status Progress"),
			progressCurrent, progressTarget);
		// Fill fraction of current over target, e.g. 3 of 5 gives 0.6; because this is float
		// division, a target of 0 gives infinity or NaN rather than an exception.
		progressSprite.fillAmount = (float)progressCurrent / (float)progressTarget;
		
		int rewardCount = 0;
		string rewardIconName = string.Empty;
		string rewardType = UtilReward.GetRewardType(reward);

        // Token icons are built from the item id, e.g. item 7 gives "icon_token_7". Tokens and
        // consumables use only the first list entry, and cards and equipment always count as 1.
        // Unknown types leave an empty icon name and a count of 0.
        switch (rewardType)
        {
            case "exp":
                rewardIconName = "home_icon_xp_01";
                rewardCount = reward.exp;
                break;

            case "cash":
                rewardIconName = "home_icon_money_01";
                rewardCount = reward.cash;
                break;

            case "gold":
                rewardIconName = "home_icon_gold_01";
                rewardCount = reward.gold;
                break;

            case "reputation":
                rewardIconName = "home_icon_fame_01";
                rewardCount = reward.reputation;
                break;

            case "tokens":
                rewardIconName = string.Format("icon_token_{0}", reward.tokens[0].itemId);
                rewardCount = reward.tokens[0].amount;
                break;

            case "consumables":
                rewardIconName = "icon_consumable_prize";
                rewardCount = reward.consumables[0].amount;
                break;

            case "cards":
                rewardIconName = "icon_card_prize";
                rewardCount = 1;
                break;

            case "equipments":
                rewardIconName = "icon_equipment_prize";
                rewardCount = 1;
                break;

		}
		
		rewardIcon.spriteName = rewardIconName;
		rewardCountLabel.text = UtilTextFormat.FormatNumber(rewardCount);
		
		// Failed matches no case, so both blocks keep whatever active state they already had.
		switch(state)
		{
		case TodoContent.State.Ongoing:
			blockProgress.SetActive(true);
			blockCompleted.SetActive(false);
			break;
			
		case TodoContent.State.Success:
			blockProgress.SetActive(false);
			blockCompleted.SetActive(true);
			break;
		}
		
	}
}
