/*
 * Computes a player's effective stats and keeps the time-based parts of their state up to date.
 * Base stats fall back to the defaults once training has expired. getTotalStats adds active card
 * slot bonuses and equipment totals on top of the base stats, then can scale them by condition,
 * and getRecPos ranks positions from those totals. The check methods take a timestamp, which
 * defaults to now, and clear expired injuries or expired and unavailable card slots.
 * modifyCondition clamps condition between the configured minimum and a maximum that depends on
 * the current injury.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseUserStats : BaseUserInfo
{
    public BaseStats    baseStats;
    public BaseUser.UserTraining    training;
    /// <summary>
    /// Condition as a percentage: getTotalStats multiplies positive stats by condition / 100.
    /// </summary>
    public int  condition;
    /// <summary>
    /// Timestamp stored by modifyCondition when condition reaches its maximum or starts dropping
    /// from it.
    /// </summary>
    public int  regenCond;
    /// <summary>
    /// state and type are -1 while healthy; a type within the configured injury types sets the
    /// maximum condition through getMaxCondition.
    /// </summary>
    public BaseUser.UserInjury      injury;
    public List<BaseUser.UserCardSlot>   cardSlots;
    public Dictionary<string, BaseUser.UserEquipped>    equipments;

    public BaseUserStats() : base()
    {
        injury      = new BaseUser.UserInjury();
        cardSlots   = new List<BaseUser.UserCardSlot>();
        equipments  = new Dictionary<string, BaseUser.UserEquipped>();
    }

    public BaseStats    getBaseStats()
    {
        int currTime    = UtilTime.GetCurrentTimestamp();

        return (getBaseStats(currTime));
    }

    /// <summary>
    /// Training counts as active up to and including trainExpire; after that the default base stats
    /// are returned instead of the stored ones.
    /// </summary>
    public BaseStats    getBaseStats(int currTime)
    {
        if (training.trainExpire < currTime)
        {
            return (BaseUser.GetDefaultBaseStats());
        }
        return (new BaseStats(baseStats));
    }

    public BaseStats    getTotalStats()
    {
        return (getTotalStats(true));
    }

    /// <summary>
    /// Sums the base stats, the effect stats of every active card slot and the totals of each
    /// equipped item that has them, in that order.
    /// </summary>
    public virtual    BaseStats    getTotalStats(bool applyCondMod)
    {
        string[]        statNames   = BaseStats.StatString;
        BaseStats       ret         = getBaseStats();

        for (int i = 0; i < cardSlots.Count; ++i)
        {
            if (cardSlots[i].active)
            {
                ret += cardSlots[i].details.effStats;
            }
        }
        foreach (KeyValuePair<string, BaseUser.UserEquipped> pair in equipments)
        {
            if (pair.Value != null && pair.Value.totalStats != null)
            {
                ret += pair.Value.totalStats;
            }
        }
        if (applyCondMod == true)
        {
            // Rounding is upward, so at condition 80 a stat of 7 becomes ceil(5.6) = 6; stats at
            // zero or below are left as they are, and condition 100 changes nothing.
            float   condMod = ((float)condition) / 100.0f;

            foreach (string name in statNames)
            {
                if (ret[name] > 0)
                {
                    ret[name]   = Mathf.CeilToInt(ret[name] * condMod);
                }
            }
        }
        return (ret);
    }

    public void checkInjuryRecovery()
    {
        int timestamp  = UtilTime.GetCurrentTimestamp();

        checkInjuryRecovery(timestamp);
    }
    public void checkInjuryRecovery(int currTime)
    {
        // Only an injured state (above -1) is cleared, and only once the recovery timestamp is
        // reached; the reset values are the healthy ones that getMaxCondition treats as out of
        // range.
        if (injury.state > -1 && currTime >= injury.recovery)
        {
            injury.state    = -1;
            injury.type     = -1;
            injury.recovery = 0;
        }
    }

    public List<string> getRecPos()
    {
        List<string>    recPos          = new List<string>();
        // Uses totals without the condition modifier, so the recommendation does not depend on
        // current condition; each position score below is the sum of four stats.
        BaseStats       bs              = getTotalStats(false);
        float           gKeeperMod      = 0.75f;
        Dictionary<string, int> statMods    = new Dictionary<string, int>()
        {
            { "GK", bs.han + bs.rfx + bs.con + bs.aer },
            { "CB", bs.tac + bs.mar + bs.phy + bs.aer },
            { "WB", bs.spd + bs.tac + bs.mar + bs.drb },
            { "MF", bs.sho + bs.pas + bs.con + bs.spc },
            { "MW", bs.spd + bs.pas + bs.drb + bs.con },
            { "ST", bs.rfx + bs.sho + bs.phy + bs.aer },
        };

        bool    equalStats  = true;
        // Int32.MinValue marks that no score has been read yet; the loop stops at the first score
        // that differs from the first one, and if none differs every position is returned as ANY.
        int     lastStat    = Int32.MinValue;

        foreach (KeyValuePair<string, int> pair in statMods)
        {
            if (lastStat == Int32.MinValue)
            {
                lastStat    = pair.Value;
                continue ;
            }
            else if (lastStat == pair.Value)
            {
                continue ;
            }
            equalStats  = false;
            break ;
        }
        if (equalStats == true)
        {
            recPos.Add("ANY");
            return (recPos);
        }
        List<string>    keys    = new List<string>(statMods.Keys);

        // Keys are ordered by descending score; List.Sort is not stable, so positions with equal
        // scores have no fixed relative order, and ties are handed to RecPosHelper instead of read
        // from this order.
        keys.Sort(delegate(string keyA, string keyB)
        {
            return (statMods[keyA].CompareTo(statMods[keyB]) * -1);
        });
        List<int>   values  = new List<int>(statMods.Values);
        
        values.Sort();
        values.Reverse();
        // A unique top score is always recommended; the runner-up is added only if it reaches 75%
        // of the top, rounded up. Example: a top of 40 gives a comparator of 30, so a second score
        // of 32 is added and 29 is not.
        if (values[0] > values[1])
        {
            recPos.Add(keys[0]);

            int     comparator  = (int)Mathf.Ceil(gKeeperMod * values[0]);

            if (values[1] >= comparator)
            {
                if (values[1] > values[2])
                {
                    recPos.Add(keys[1]);
                }
                else
                {
                    // The second and third scores tie, so RecPosHelper chooses among the tied
                    // positions starting at index 1.
                    List<string>    rollerRecPos    = BaseUser.RecPosHelper(keys, values, 1, statMods.Count);

                    recPos.Add(rollerRecPos[0]);
                }
            }
        }
        else
        {
            // The top two scores tie, so two positions are taken from RecPosHelper starting at
            // index 0.
            List<string>    rollerRecPos    = BaseUser.RecPosHelper(keys, values, 0, statMods.Count);

            recPos.Add(rollerRecPos[0]);
            recPos.Add(rollerRecPos[1]);
        }
        return (recPos);
    }

    public int  getMaxCondition()
    {
        BaseSystemConfig    config  = SystemConfig.GetInstance().config;

        // An injury type outside the configured list, including -1 when healthy, falls back to the
        // normal maximum.
        if (injury.type >= 0 && injury.type < config.confInjury.types.Count)
        {
            return (config.confInjury.types[injury.type].maxcond);
        }
        return (config.confCondition.max);
    }

    /// <summary>
    /// Always returns true; a zero amount returns early without touching regenCond.
    /// </summary>
    public virtual bool modifyCondition(int amount)
    {
        if (amount == 0)
        {
            return (true);
        }

        BaseSystemConfig.ConfigEnergy   condConf    = SystemConfig.GetInstance().config.confCondition;
        int                             maxCond     = getMaxCondition();
        int                             prevCond    = condition;

        condition += amount;
        condition = Mathf.Clamp(condition, condConf.min, maxCond);
        // Example with maximum 100: at 95, +10 clamps to 100 and stores the time; at 100, -10
        // gives 90 and also stores it, while -10 from 90 leaves regenCond unchanged.
        if ((amount > 0 && condition >= maxCond) || (amount < 0 && prevCond >= maxCond))
        {
            regenCond   = UtilTime.GetCurrentTimestamp();
        }
        return (true);
    }

    public void checkCardSlots()
    {
        int     timestamp   = UtilTime.GetCurrentTimestamp();

        checkCardSlots(timestamp);
    }
    /// <summary>
    /// Active slots whose activeTime has passed, or which are no longer available, are reset to the
    /// default slot's values; slots still active afterwards are collected in their original order.
    /// </summary>
    public virtual void checkCardSlots(int currTime)
    {
        List<BaseUser.UserCardSlot> activeCard      = new List<BaseUser.UserCardSlot>();
        BaseUser.UserCardSlot       defaultSlot     = BaseUser.GetDefaultCardSlotData();
        int     oldCardCount    = cardSlots.Count;
        int     activeCardSlot  = 0;

        foreach (BaseUser.UserCardSlot slot in cardSlots)
        {
            if (slot.active == false)
            {
                continue ;
            }

            ++activeCardSlot;
            if (slot.details.activeTime <= currTime || slot.available == false)
            {
                slot.active     = defaultSlot.active;
                slot.details    = defaultSlot.details;
            }
            if (slot.active == true)
            {
                activeCard.Add(slot);
            }
        }

        int     newCardCount    = activeCard.Count;

        // If any slot was reset, the surviving active slots are copied to the front and every
        // later slot is reset. Each survivor lands at an index no greater than its own, so its
        // values are read before its own position is overwritten.
        if (newCardCount < activeCardSlot)
        {
            int     i   = 0;

            for (i = 0; i < newCardCount; ++i)
            {
                cardSlots[i].active  = activeCard[i].active;
                cardSlots[i].details = activeCard[i].details;
            }
            for (i = newCardCount; i < oldCardCount; ++i)
            {
                cardSlots[i].active  = defaultSlot.active;
                cardSlots[i].details = defaultSlot.details;
            }
        }
    }

    /// <summary>
    /// Write-only snake_case aliases that assign the matching fields.
    /// </summary>
    public BaseStats    base_stats      { set { baseStats    = value; } }
    public int          regen_cond      { set { regenCond    = value; } }
    public List<BaseUser.UserCardSlot>   card_slots      { set { cardSlots    = value; } }
}
