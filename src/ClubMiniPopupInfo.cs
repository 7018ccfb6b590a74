/*
 * Fills a club summary panel from the club returned by popup.getClub(). It shows the logo, name,
 * competition, reputation, member count against the configured cap, all-time record and progress
 * in the current season's competitions. refresh runs on every enable. When the popup has no club,
 * it returns early and leaves the labels as they were.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClubMiniPopupInfo : MonoBehaviour
{
    public ClubMiniPopup popup;

    public UITextureSwitcher logoTexture;
    public UILabel nameLabel;
    public UILabel compNameLabel;
    public UILabel fameLabel;
    public UILabel memberLabel;

    public UILabel recMatchLabel;
    public UILabel recWinLabel;
    public UILabel recDrawLabel;
    public UILabel recLoseLabel;
    public UILabel recGoalLabel;
    public UILabel recConcdLabel;
    public UILabel recGDiffLabel;
    public UILabel seasonLabel;
    public List<ClubItemProgression> seasonProgression;

    private void OnEnable()
    {
        this.refresh();
    }

    public void refresh()
    {
        BaseClubData clubData = this.popup.getClub();
        if (clubData == null)
        {
            return;
        }

        BaseSystemConfig sysConfig = SystemConfig.GetInstance().config;

        BaseClubData.ClubHistory recordHistory = clubData.historyAll;
        this.logoTexture.loadTexture(UtilClub.GetClubLogo(clubData.clubID));
        this.nameLabel.text = clubData.name;
        this.compNameLabel.text = clubData.compFullname;
        this.fameLabel.text = UtilTextFormat.FormatNumber(clubData.reputation);
        // The localized value-limit template gets two arguments: the current member count and
        // maxMembers from the system config, both formatted with FormatNumber.
        this.memberLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
            UtilTextFormat.FormatNumber(clubData.numMembers),
            UtilTextFormat.FormatNumber(sysConfig.confProClubs.maxMembers));
        this.recMatchLabel.text = UtilTextFormat.FormatNumber(recordHistory.play);
        this.recWinLabel.text = UtilTextFormat.FormatNumber(recordHistory.win);
        this.recDrawLabel.text = UtilTextFormat.FormatNumber(recordHistory.draw);
        this.recLoseLabel.text = UtilTextFormat.FormatNumber(recordHistory.lose);
        this.recGoalLabel.text = UtilTextFormat.FormatNumber(recordHistory.goal);
        this.recConcdLabel.text = UtilTextFormat.FormatNumber(recordHistory.conceded);
        // Goal difference is derived here rather than read from the history. For example, 30 goals
        // and 12 conceded show as 18, and conceding more than scoring gives a negative value.
        this.recGDiffLabel.text = UtilTextFormat.FormatNumber(recordHistory.goal - recordHistory.conceded);
        this.seasonLabel.text = UtilTextFormat.GetSeasonString(clubData.seasonID);

        // Progression slots are filled by position: slot i takes competitions[i], and any slot
        // past the end of the list gets null. With 2 competitions and 3 slots, the third slot is
        // cleared. Each slot is refreshed after its data is set.
        int compLength = clubData.competitions.Count;
        for (var i = 0; i < this.seasonProgression.Count; ++i)
        {
            if (i < compLength)
            {
                this.seasonProgression[i].setProgression(clubData.competitions[i]);
            }
            else
            {
                this.seasonProgression[i].setProgression(null);
            }

            this.seasonProgression[i].refresh();
        }
    }
}
