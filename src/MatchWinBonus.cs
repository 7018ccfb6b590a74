/*
 * Fills a reward popup with bonus icons, taken either from a finished match's win bonus or from
 * the intro tutorial's completion rewards. It also registers a callback for when the close tween
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchWinBonus : BasePopupRewards
{
    public UILabel deliveryTimeLabel;
    public UILabel expirationTimeLabel;

    public UIPlayTween closePopupTween;

    public List<GameObject> bonusList;

    public void setData(MatchData data, MatchResult matchResult, EventDelegate.Callback onClose)
    {
        // Expiry is three days' worth of seconds after the reward time, so a reward at time T
        // expires at T + 3 * ONE_DAY_SECS.
        int expirationTime = data.rewardTime + 3 * UtilTime.ONE_DAY_SECS; // Add 3 days since last matches 
        this.deliveryTimeLabel.text = string.Format(Localization.Get("1012 Performance - Gift Reward Info"), UtilTime.GetFormattedLocalTime(data.rewardTime, UtilTime.TimeFormat.TIMESTAMP_FULL));
        this.expirationTimeLabel.text = string.Format(Localization.Get("1012 Performance - Expiration Gift Info"), UtilTime.GetFormattedLocalTime(expirationTime, UtilTime.TimeFormat.TIMESTAMP_FULL));

        this.customSetReward(data.matchReward.winbonus);
        // onClose is added to the close tween's onFinished list, so it runs when that tween
        // finishes.
        EventDelegate.Add(this.closePopupTween.onFinished, onClose);
    }

    public void customSetReward(BaseReward reward)
    {
        // Icons from an earlier call are destroyed before new ones are made, so repeated calls
        // replace the icons rather than adding more.
        this.initialize();

        if (this.bonusList != null)
        {
            foreach (GameObject icon in this.bonusList)
            {
                GameObject.Destroy(icon);
            }

            this.bonusList.Clear();
        }

        this.bonusList = UtilReward.SetMultiReward(reward, this.containerBonus, false);
        // Icons sit in a row 135 units apart; the third icon is at x = 270.
        for (int i = 0; i < this.bonusList.Count; ++i)
        {
            this.bonusList[i].transform.localPosition = new Vector3(135 * i, 0, 0);
        }
    }

    public void setDataIntro(MatchData data, EventDelegate.Callback onClose)
    {
        // The intro version sets only the delivery label, to a localized none text, and takes its
        // rewards from the tutorial config.
        this.deliveryTimeLabel.text = Localization.Get("0000 General - None");

        this.customSetReward(SystemConfig.GetInstance().config.confIntroTutorial.completionRewards);
        EventDelegate.Add(this.closePopupTween.onFinished, onClose);
    }
}
