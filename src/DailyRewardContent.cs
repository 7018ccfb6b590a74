/*
 * Fills one reward slot of a grid: it picks a sprite name and an amount from the slot's reward
 * type, writes both to the icon and label, and shows the claimed overlay when asked. Currency-like
 * amounts are scaled by the player's generation through getModifiedValue. That method reads the
 * bonus that setReward stores, so setReward must store it before any scaling.
 */
using UnityEngine;

public class DailyRewardContent : MonoBehaviour
{
    public UISprite iconSprite;
    public UILabel valueLabel;
    public GameObject blockClaimed;

    private float bonusPerGen;

    public void setReward (BaseSystemLoginRewards.RewardsInfo rewardInfo, bool isClaimed)
    {
        // Stored first because each getModifiedValue call in the switch below reads it.
        bonusPerGen = rewardInfo.bonusPerGen;
        BaseReward reward = rewardInfo.reward;

        string iconBGName = string.Empty;
        int value = 0;
        // A type that matches no case leaves an empty sprite name and a value of 0. Token and
        // consumable slots read only the first list entry, and card and equipment slots always
        // show 1.
        switch (rewardInfo.rwdType)
        {
            case "exp":
                iconBGName = "home_icon_xp_01";
                value = getModifiedValue (reward.exp);
                break;
            case "cash":
                iconBGName = "home_icon_money_01";
                value = getModifiedValue (reward.cash);
                break;
            case "gold":
                iconBGName = "home_icon_gold_01";
                value = getModifiedValue (reward.gold);
                break;
            case "reputation":
                iconBGName = "home_icon_fame_01";
                value = getModifiedValue (reward.reputation);
                break;
            case "tokens":
                iconBGName = string.Format ("icon_token_{0}", (reward.tokens [0]).itemId);
                value = reward.tokens [0].amount;
                break;
            case "consumables":
                iconBGName = "icon_consumable_prize";
                value = reward.consumables [0].amount;
                break;
            case "cards":
                iconBGName = "icon_card_prize";
                value = 1;
                break;
            case "equipments":
                iconBGName = "icon_equipment_prize";
                value = 1;
                break;
        }
        iconSprite.spriteName = iconBGName;
        valueLabel.text = UtilTextFormat.FormatNumber (value);

        blockClaimed.SetActive (isClaimed);
    }

    public int getModifiedValue (int value)
    {
        int generation = UserSelf.GetInstance ().generation;
        // Scales linearly for each generation above the first and rounds up. For example,
        // bonusPerGen 0.25, generation 2 and value 7 give 1.25 * 7 = 8.75, shown as 9. Generation
        // 1 keeps the value unchanged.
        return (int) Mathf.Ceil ((1 + bonusPerGen * (generation - 1)) * value);
    }
}
