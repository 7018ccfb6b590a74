/*
 * Fills and places a skill card tooltip with the card's name, playstyle icons, nonzero stats, and
 * active and cooldown times. Times are shown as remaining time while running and as full length
 * otherwise. Update redraws them at most once per timestamp change. The Transform overload turns
 * the anchor's world position into local coordinates, clamps the height and picks a side. The x, y
 * overload uses the position as given.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Card tooltip; for cards with cardType CARD_USER the active and cooldown times are refreshed live.
/// </summary>
public class SkillCardPopupTooltip : ItemTooltipBase
{
    public Transform container;
    public UILabel nameLabel;	
    public UILabel activeTimeLabel;
    public UILabel cooldownLabel;
    public List<UISprite> playstyleSprites;
    public List<UILabel> cardStatsList;

    public GameObject cooldownContainer;

    private SkillCardDetailBase.CardData card;
    /// <summary>
    /// Holds the last timestamp drawn, so the time labels are rebuilt only when GetCurrentTimestamp
    /// changes, not on every frame.
    /// </summary>
    private int lastUpdate;

    private void Update()
    {
        int timeNow = UtilTime.GetCurrentTimestamp();
        if (lastUpdate != timeNow)
        {
            lastUpdate = timeNow;
            refreshCardTime();
        }
    }

    private void refreshCardTime()
    {
        // card is only set for cardType CARD_USER, so other cards never get live updates.
        if(card != null)
        {
            int left;
            string col;

            /**
             * Active time
             */
            int currTime = UtilTime.GetCurrentTimestamp();
            // While activeTime is ahead of now, the remaining time is shown in the active color.
            // For example, activeTime 1000 and now 940 give 60. Otherwise the full duration is
            // shown.
            if (card.activeTime > currTime)
            {
                left = card.activeTime - currTime;
                col = UtilColor.GetInstance().colorTimeActive;
            }
            else
            {
                // The duration is multiplied by 60 to match the unit of the timestamps. For
                // example, duration 5 gives 300.
                left = card.duration * 60;
                col = UtilColor.GetInstance().colorTimeDefault;
            }
            activeTimeLabel.text = col + UtilTime.GetFormattedTimeLeft(left, UtilTime.TimeFormat.HOURMINUTESECONDS);

            /**
             * Cooldown
             */
            if (card.availTime > currTime)
            {
                // While availTime is ahead of now, the cooldown counts down in the cooldown color.
                left = card.availTime - currTime;
                col = UtilColor.GetInstance().colorTimeCooldown;

                // Refresh display on
                cooldownContainer.gameObject.SetActive(true);
            }
            else if (card.availTime != int.MinValue)
            {
                // An availTime of int.MinValue hides the cooldown. Any other past value shows the
                // full cooldown × 60 in the default color.
                left = card.cooldown * 60;
                col = UtilColor.GetInstance().colorTimeDefault;

                // Refresh display on
                cooldownContainer.gameObject.SetActive(true);
            }
            else
            {
                cooldownContainer.gameObject.SetActive(false);
            }

            // When the container is hidden, the label keeps its old text; it is written only while
            // the container is active.
            if (cooldownContainer.activeSelf)
            {
                cooldownLabel.text = col + UtilTime.GetFormattedTimeLeft(left, UtilTime.TimeFormat.HOURMINUTESECONDS);
            }
        }        
    }

    /// <summary>
    /// Used for cards that are not CARD_USER. It shows the full duration and cooldown once in the
    /// default color, with no live refresh. It leaves the cooldownContainer's active state as it
    /// is.
    /// </summary>
    private void setCardTime(SkillCardDetailBase.CardData cardData)
    {
        if (cardData != null)
        {
            int duration = cardData.duration * 60;
            activeTimeLabel.text = UtilColor.GetInstance().colorTimeDefault + UtilTime.GetFormattedTimeLeft(duration, UtilTime.TimeFormat.HOURMINUTESECONDS);

            int cooldown = cardData.cooldown * 60;
            cooldownLabel.text = UtilColor.GetInstance().colorTimeDefault + UtilTime.GetFormattedTimeLeft(cooldown, UtilTime.TimeFormat.HOURMINUTESECONDS);
        }        
    }

    public void show(SkillCardDetailBase.CardData cardData, Transform t)
    {
        if (cardData != null)
        {
            string name = cardData.name;
            BasePlaystyle playstyle = cardData.playstyle;
            BaseStats totalStats = cardData.totalStats;
            if (cardData.cardType == SkillCardDetailBase.CARD_USER)
            {
                // Keeping the card lets Update keep it live. Setting card to null for other types
                // stops Update from overwriting the static times.
                card = cardData;
                refreshCardTime();
            }
            else
            {
                card = null;
                setCardTime(cardData);
            }

            float rx, y;
            Vector3 pos = t.position;
            // Dividing the world x by lossyScale and multiplying by localScale gives local units.
            // For example, x 0.5 with lossyScale 0.0025 and localScale 1 gives 200.
            rx = pos.x / t.lossyScale.x * t.localScale.x;
            pos = t.position;
            y = pos.y / t.lossyScale.y * t.localScale.y;
            // y is shifted down by 107 and clamped to the range -75 to 90. For example, y 300
            // becomes 90 and y 0 becomes -75.
            y = Mathf.Clamp(y - 107, -75f, 90f);
            // FORCE_LEFT subtracts 200 and FORCE_RIGHT adds 370. Otherwise an anchor right of 0
            // goes left and any other goes right. For example, rx 150 gives -50 and rx -150 gives
            // 220.
            switch (behaviour)
            {
                case Behaviour.FORCE_LEFT: rx -= 200f; break;
                case Behaviour.FORCE_RIGHT: rx += 370f; break;
                default:
                    {
                        if (rx > 0)
                        {
                            rx -= 200f;
                        }
                        else
                        {
                            rx += 370f;
                        }
                        break;
                    }
            }
            setTooltip(name, playstyle, totalStats, rx, y);
        }
    }

    public void show(SkillCardDetailBase.CardData cardData, float x, float y)
    {
        if (cardData != null)
        {
            string name = cardData.name;
            BasePlaystyle playstyle = cardData.playstyle;
            BaseStats totalStats = cardData.totalStats;

            setTooltip(name, playstyle, totalStats, x, y);
            if (cardData.cardType == SkillCardDetailBase.CARD_USER)
            {
                card = cardData;
                refreshCardTime();
            }
            else
            {
                card = null;
                setCardTime(cardData);
            }
        }
    }
    private void setTooltip(string name, BasePlaystyle playstyle, BaseStats totalStats, float x, float y)
    {
        SkillCardAction action = SkillCardAction.GetInstance();
        // The stat names from BaseStats.StatString set the display order. Each name indexes
        // totalStats.
        string[] statList = BaseStats.StatString;

        Vector3 newPos = new Vector3(x, y, 0);
        container.transform.localPosition = newPos;
        nameLabel.text = name;

        // Playstyle
        List<string> playstyles = action.getPlaystyleSpriteName(playstyle);
        // Each sprite slot takes one returned playstyle, and the rest get the empty sprite.
        // Playstyles beyond the number of sprites are not shown.
        for (int i = 0; i < playstyleSprites.Count; i++)
        {
            if (i < playstyles.Count)
            {
                playstyleSprites[i].spriteName = playstyles[i];
            }
            else
            {
                playstyleSprites[i].spriteName = "general_ps_empty";
            }
        }

        // Reset card stats list
        for (int a = 0; a < cardStatsList.Count; a++)
        {
            // Every stat label is hidden first, so stats from the previous card do not remain.
            cardStatsList[a].gameObject.SetActive(false);
        }

        // Card stats
        UtilColor utilColor = UtilColor.GetInstance();
        // arrayCount packs nonzero stats into consecutive labels; zero stats take no slot.
        // cardStatsList needs at least as many labels as there are nonzero stats.
        int arrayCount = 0;
        for (int i = 0; i < statList.Length; i++)
        {
            string strStat = statList[i];
            int intStat = totalStats[strStat];
            if (intStat != 0)
            {
                // Negative values get the minus color and positive ones the plus color, before the
                // GetDiffValue text.
                string mod = intStat < 0 ? utilColor.colorEqpMinus : utilColor.colorEqpPlus;
                string text = mod + UtilGeneral.GetDiffValue(intStat);

                cardStatsList[arrayCount].gameObject.SetActive(true);
                cardStatsList[arrayCount].text = string.Format(Localization.Get("0000 General - Stat"), strStat, text);
                arrayCount++;
            }
        }
    }

}
