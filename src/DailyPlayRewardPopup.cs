/*
 * Builds the daily play reward popup from the daily config table and the user's daily login data.
 * It shows yesterday's, today's and tomorrow's rewards, the next three non-normal rewards with the
 * days remaining, and a strip of 37 milestone icons. show must run first because it stores the
 * close callback and the user's reward, which confirm later displays. confirm switches to the
 * result panel and places the claimed reward. hide runs the callback before closing through
 * PopupDestroy. The config table is indexed as a 150-day cycle, and reward types are strings whose
 * display names and colours come from the lookup helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyPlayRewardPopup : MonoBehaviour
{
    /// <summary>
    /// Number of icons in one milestone strip; the strip shows the 37-day block that contains the
    /// current count.
    /// </summary>
    private const int MILESTONE_SIZE = 37;

    public GameObject popupReward;
    public GameObject popupConfirm;

    public UISprite frameYesterday;
    public UISprite frameToday;
    public UISprite frameTommorow;

    public Transform containerYesterday;
    public Transform containerToday;
    public Transform containerTommorow;

    public UILabel titleToday;
    public UILabel titleTommorow;

    public UILabel labelDaysPlayed;

    public UILabel[] labelRewardNextTime;
    public UILabel[] labelRewardNextType;
    public UILabel[] labelRewardNextName;
    public UISprite[] backgroundRewardNext;
    public Transform[] containerRewardNext;

    public UISprite[] iconMilestone;
    public Transform blockToday;

    public Transform containerResult;
    public UILabel labelResultValue;

    /// <summary>
    /// Callback stored by show and invoked by hide before the popup closes.
    /// </summary>
    private EventDelegate.Callback onHide;
    /// <summary>
    /// The user's daily play reward, set by show. Its previewData fills today's slot, and its
    /// rewardsData is what confirm displays.
    /// </summary>
    private BaseUserSelf.UserDailyPlay userPlayReward;

    public void show(EventDelegate.Callback callback)
    {
        this.onHide = callback;

        popupReward.SetActive(true);
        popupConfirm.SetActive(false);

        List<BaseSystemConfig.DailyPlayReward> dailyPlayConfig = SystemConfig.GetInstance().config.confDaily.playReward;
        BaseUserSelf.UserDailyLogin dailyUser = UserSelf.GetInstance().extraData.dailyLogin;
        int playedCount = dailyUser.loginCount;
        this.userPlayReward = dailyUser.playReward;

        // The label counts today as well, so a loginCount of 0 reads as 1 day played.
        this.labelDaysPlayed.text = string.Format("{0} days played", playedCount + 1);

        BaseSystemConfig.DailyPlayReward rewardData;

        // Yesterday's slot appears only once at least one day has been counted, and then it shows
        // table entry playedCount - 1.
        if (playedCount > 0)
        {
            this.frameYesterday.gameObject.SetActive(true);
            rewardData = dailyPlayConfig[playedCount - 1];
            this.setPreviewReward(rewardData, this.containerYesterday);
        }
        else
        {
            this.frameYesterday.gameObject.SetActive(false);
        }

        // Today's slot comes from the user's own preview data rather than from the table. It is
        // the only preview drawn with a quantity caption.
        rewardData = this.userPlayReward.previewData;
        this.setPreviewReward(rewardData, this.containerToday, true);
        this.frameToday.color = this.getRewardTypeBaseColor(rewardData.dailyType);

        // Normal days get no title; every other type shows its name in that type's title colour.
        if (rewardData.dailyType.Equals("normal"))
        {
            this.titleToday.gameObject.SetActive(false);
        }
        else
        {
            this.titleToday.gameObject.SetActive(true);
            this.titleToday.color = this.getRewardTypeTitleColor(rewardData.dailyType);
            this.titleToday.text = this.getRewardTypeName(rewardData.dailyType);
        }

        // Tomorrow wraps playedCount + 1 into the 150-day table, the same way as the lookahead
        // below.
        rewardData = dailyPlayConfig[(playedCount + 1) % 150];
        this.setPreviewReward(rewardData, this.containerTommorow);
        this.frameTommorow.color = this.getRewardTypeBaseColor(rewardData.dailyType);

        if (rewardData.dailyType.Equals("normal"))
        {
            this.titleTommorow.gameObject.SetActive(false);
        }
        else
        {
            this.titleTommorow.gameObject.SetActive(true);
            this.titleTommorow.color = this.getRewardTypeTitleColor(rewardData.dailyType);
            this.titleTommorow.text = this.getRewardTypeName(rewardData.dailyType);
        }

        // Preview Next 3 Significant Rewards
        List<BaseSystemConfig.DailyPlayReward> rewardDataNext = new List<BaseSystemConfig.DailyPlayReward>();
        List<int> rewardDataIndexNext = new List<int>();
        // Scans forward from tomorrow, wrapping index 150 back to 0. It keeps the first three
        // entries whose type is not normal, together with their table indices.
        int pivotIndex = playedCount + 1; // Skip to next day
        while (rewardDataNext.Count < 3)
        {
            if (pivotIndex >= 150)
            {
                pivotIndex -= 150;
            }

            if (!dailyPlayConfig[pivotIndex].dailyType.Equals("normal"))
            {
                rewardDataNext.Add(dailyPlayConfig[pivotIndex]);
                rewardDataIndexNext.Add(pivotIndex);
            }

            ++pivotIndex;
        }

        for (int i = 0; i < 3; ++i)
        {
            // Days to go is the table index minus the current count, increased by 150 while it is
            // negative. With playedCount 148 and a reward at index 2, this gives 2 - 148 + 150 =
            // 4.
            int dailyTimeLeft = rewardDataIndexNext[i] - playedCount;
            while (dailyTimeLeft < 0)
            {
                dailyTimeLeft += 150;
            }

            string dailyType = rewardDataNext[i].dailyType;
            Color dailyNameColor = this.getRewardTypeLabelColor(dailyType);

            this.labelRewardNextTime[i].text = string.Format("({0} Days to go)", dailyTimeLeft);
            this.labelRewardNextTime[i].color = dailyNameColor;

            this.labelRewardNextType[i].text = string.Format("{0} Reward", this.getRewardTypeName(dailyType));
            this.labelRewardNextType[i].color = dailyNameColor;

            // The reward name depends on rwdCustom. A card shows its rank. Equipment maps levels
            // 1, 2 and 3 to (C), (R) and (L), and any other level leaves the suffix empty. An
            // empty string uses the full reward name, and null leaves the label's text unchanged.
            if (rewardDataNext[i].rwdCustom != null)
            {
                switch (rewardDataNext[i].rwdCustom)
                {
                    case "card":
                        this.labelRewardNextName[i].text = string.Format("{0} Rank {1} Card", UtilTextFormat.FormatNumber(1), rewardDataNext[i].rwdLevel);
                        break;
                    case "equip":
                        string equipLevelName = string.Empty;
                        switch (rewardDataNext[i].rwdLevel)
                        {
                            case 1:
                                equipLevelName = "(C)";
                                break;
                            case 2:
                                equipLevelName = "(R)";
                                break;
                            case 3:
                                equipLevelName = "(L)";
                                break;
                        }
                        this.labelRewardNextName[i].text = string.Format("{0} Equipment {1}", UtilTextFormat.FormatNumber(1), equipLevelName);
                        break;
                    case "":
                        this.labelRewardNextName[i].text = UtilReward.GetRewardNameFull(rewardDataNext[i].rewards);
                        break;
                }
            }

            this.labelRewardNextName[i].color = dailyNameColor;
            this.backgroundRewardNext[i].color = this.getRewardTypeBaseColor(dailyType);
            this.setPreviewReward(rewardDataNext[i], this.containerRewardNext[i]);
        }

        // Adjust next mile stone
        int milestoneStart = Mathf.FloorToInt(playedCount / (float)MILESTONE_SIZE) * MILESTONE_SIZE;
        for (int i = 0; i < MILESTONE_SIZE; ++i)
        {
            int index = milestoneStart + i;
            if (index < playedCount)
            {
                // Past days in the block all use one fixed colour, whatever their reward type.
                this.iconMilestone[i].color = new Color32(0, 161, 184, 255);
            }
            else if (index == playedCount)
            {
                // Relative from parent anchor ( 427 being content width )
                this.blockToday.localPosition = new Vector3(-427 + (23.5f * i), -158);
                // The today marker moves 23.5 units per icon, so at icon 3 it sits at x = -356.5.
                // Today's icon gets its own highlight colour.
                this.iconMilestone[i].color = new Color32(99, 236, 255, 255);
            }
            else
            {
                // Upcoming days take the milestone colour of their reward type, with the index
                // wrapped into the 150-day table, so day 160 uses entry 10.
                int checkIndex = index % 150;
                this.iconMilestone[i].color = this.getRewardTypeMilestoneColor(dailyPlayConfig[checkIndex].dailyType);
            }
        }
    }

    /// <summary>
    /// Display names exist only for non-normal types. Any other value, including normal, logs an
    /// error and returns an empty string. Every caller in show passes only non-normal types.
    /// </summary>
    private string getRewardTypeName(string dailyType)
    {
        switch (dailyType)
        {
            case "special":
                return "Special";
            case "silver":
                return "Silver";
            case "golden":
                return "Golden";
            case "platinum":
                return "Platinum";
            case "ultimate":
                return "Ultimate";
        }

        Debug.LogError("Invalid Daily Type [" + dailyType + "]");
        return string.Empty;
    }

    /// <summary>
    /// Frame and background colour for each type; an unknown type logs an error and falls back to
    /// white. The milestone lookup returns the same colours except for normal, which is grey there.
    /// </summary>
    private Color getRewardTypeBaseColor(string dailyType)
    {
        switch (dailyType)
        {
            case "normal":
                return new Color32(0, 161, 184, 255);
            case "special":
                return new Color32(129, 255, 43, 255);
            case "silver":
                return new Color32(255, 255, 255, 255);
            case "golden":
                return new Color32(255, 242, 62, 255);
            case "platinum":
                return new Color32(255, 79, 79, 255);
            case "ultimate":
                return new Color32(222, 107, 255, 255);
        }

        Debug.LogError("Invalid Daily Type [" + dailyType + "]");
        return Color.white;
    }

    /// <summary>
    /// Text colour for the three upcoming reward entries. There is no normal case, and any unknown
    /// type logs an error and returns white.
    /// </summary>
    private Color getRewardTypeLabelColor(string dailyType)
    {
        switch (dailyType)
        {
            case "special":
                return new Color32(195, 255, 81, 255);
            case "silver":
                return new Color32(255, 255, 255, 255);
            case "golden":
                return new Color32(255, 239, 103, 255);
            case "platinum":
                return new Color32(255, 165, 165, 255);
            case "ultimate":
                return new Color32(255, 165, 230, 255);
        }

        Debug.LogError("Invalid Daily Type [" + dailyType + "]");
        return Color.white;
    }

    /// <summary>
    /// Darker title text colour for non-normal types, with the same error log and white fallback
    /// for any other value.
    /// </summary>
    private Color getRewardTypeTitleColor(string dailyType)
    {
        switch (dailyType)
        {
            case "special":
                return new Color32(36, 88, 0, 255);
            case "silver":
                return new Color32(124, 124, 124, 255);
            case "golden":
                return new Color32(88, 57, 0, 255);
            case "platinum":
                return new Color32(103, 0, 0, 255);
            case "ultimate":
                return new Color32(114, 0, 111, 255);
        }

        Debug.LogError("Invalid Daily Type [" + dailyType + "]");
        return Color.white;
    }

    private Color getRewardTypeMilestoneColor(string dailyType)
    {
        switch (dailyType)
        {
            case "normal":
                return new Color32(107, 107, 107, 255);
            case "special":
                return new Color32(129, 255, 43, 255);
            case "silver":
                return new Color32(255, 255, 255, 255);
            case "golden":
                return new Color32(255, 242, 62, 255);
            case "platinum":
                return new Color32(255, 79, 79, 255);
            case "ultimate":
                return new Color32(222, 107, 255, 255);
        }

        Debug.LogError("Invalid Daily Type [" + dailyType + "]");
        return Color.white;
    }

    /// <summary>
    /// Depends on show having stored userPlayReward. The out overload of SetSingleReward supplies
    /// the amount shown beside the result.
    /// </summary>
    public void confirm()
    {
        this.popupReward.SetActive(false);
        this.popupConfirm.SetActive(true);

        int resultValue;
        UtilReward.SetSingleReward(this.userPlayReward.rewardsData, this.containerResult, out resultValue);
        this.labelResultValue.text = UtilTextFormat.FormatNumber(resultValue);
    }

    /// <summary>
    /// The callback is skipped when null and otherwise fires before PopupDestroy hides the object.
    /// </summary>
    public void hide()
    {
        if (this.onHide != null)
        {
            this.onHide();
        }
        
        this.gameObject.GetComponent<PopupDestroy>().Hide();
    }

    /// <summary>
    /// Preview without a quantity caption.
    /// </summary>
    private void setPreviewReward(BaseSystemConfig.DailyPlayReward previewData, Transform container)
    {
        this.setPreviewReward(previewData, container, false);
    }

    /// <summary>
    /// With no rwdCustom, the table's reward goes through UtilReward. When a quantity is wanted, it
    /// uses the overload without the out value. Otherwise it uses the out overload and discards the
    /// value.
    /// </summary>
    private void setPreviewReward(BaseSystemConfig.DailyPlayReward previewData, Transform container, bool showQuantity)
    {
        // User default reward
        if (string.IsNullOrEmpty(previewData.rwdCustom))
        {
            if (showQuantity)
            {
                UtilReward.SetSingleReward(previewData.rewards, container);
            }
            else
            {
                int resultValue;
                UtilReward.SetSingleReward(previewData.rewards, container, out resultValue);
            }
            return;
        }

        // Purposedly Selected Reward
        GoodsDetailMedium itemCard = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container).GetComponent<GoodsDetailMedium>();
        switch (previewData.rwdCustom)
        {
            case "card":
                itemCard.setGoods(GoodsDetailMedium.GOODS_TYPE.CARD_RANK, previewData.rwdLevel);
                break;
            case "equip":
                itemCard.setGoods(GoodsDetailMedium.GOODS_TYPE.EQUIP_GRADE, previewData.rwdLevel);
                break;
        }

        // Custom rewards are always captioned with a quantity of one when a quantity is requested.
        if (showQuantity)
        {
            itemCard.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(1)));
        }

        itemCard.refresh();
    }
}
