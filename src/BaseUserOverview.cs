/*
 * Extends club data with energy, challenge, trophies and club details, and regenerates energy and
 * condition over time. Each regen step turns the seconds since a stored timestamp into whole
 * turns, adds a fixed amount per turn, and advances the timestamp only by the turns used.
 * checkEnergyCondRegen relies on modifyEnergy resetting the energy timestamp at the maximum.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseUserOverview : BaseUserClub
{
    public int reputation;
    public int energy;
    public int regenEnergy;
    public BaseUser.UserClubDetail clubDetails;

    public BaseUser.UserChallenge challenge;

    public List<BaseUser.UserTrophy> trophies;

    // constructor
    public BaseUserOverview()
    {
        recPos = new List<string>();
        clubDetails = new BaseUser.UserClubDetail();
        challenge = new BaseUser.UserChallenge();
        compCards = new BaseUser.UserCompCard();
        trophies = new List<BaseUser.UserTrophy>();
    }

    // public functions
    public virtual bool modifyEnergy(int amount)
    {   // clamp energy between configured min and max
        // Zero returns at once and leaves regenEnergy untouched; every path returns true.
        if (amount == 0)
        {
            return true;
        }
        int minEnergy = SystemConfig.GetInstance().config.confEnergy.min;
        int maxEnergy = SystemConfig.GetInstance().config.confEnergy.max;
        int oldEnergy = energy;
        energy += amount;
        energy = Mathf.Clamp(energy, minEnergy, maxEnergy);
        // Example with max 100: 95 plus 10 clamps to 100 and restarts the timer. 100 minus 20
        // gives 80 and also restarts it, so regen counts from the spend rather than from an old
        // timestamp. 50 plus 10 leaves it alone.
        if ((amount > 0 && energy >= maxEnergy) ||
            (amount < 0 && oldEnergy >= maxEnergy))
        {   // decrement from max or charging towards max
            regenEnergy = UtilTime.GetCurrentTimestamp();
        }
        return true;
    }

    public void checkEnergyCondRegen()
    {
        int currTime = UtilTime.GetCurrentTimestamp();
        checkEnergyCondRegen(currTime);
    }

    public void checkEnergyCondRegen(int currTime)
    {   // regen from regenTimes
        // check injury (it might affect max condition)
        checkInjuryRecovery(currTime);

        BaseSystemConfig.ConfigEnergy energyConfig = SystemConfig.GetInstance().config.confEnergy;
        BaseSystemConfig.ConfigEnergy condConfig = SystemConfig.GetInstance().config.confCondition;

        int diffEnergy, diffCond;
        diffEnergy = diffCond = 0;
        int regenEnergyTime, regenCondTime;
        regenEnergyTime = regenCondTime = 0;

        // check energy recovery
        if (energy < energyConfig.max)
        {
            diffEnergy = currTime - regenEnergy;
            // Example: regenTime 300, regenInc 1, regenEnergy 1000 and currTime 1750 give 750
            // seconds, 2 turns and 2 energy. A currTime before regenEnergy gives a negative count,
            // which the next check skips.
            regenEnergyTime = Mathf.FloorToInt((float)diffEnergy / (float)energyConfig.regenTime);
            int energyRegen = regenEnergyTime * energyConfig.regenInc;
            if (energyRegen > 0)
            {
                modifyEnergy(energyRegen);
                if (energy < energyConfig.max)
                {
                    // Advancing by whole turns only (600 here, to 1600) keeps the leftover 150
                    // seconds. If energy reached max, modifyEnergy already set regenEnergy to now,
                    // so it is not advanced.
                    regenEnergy += (regenEnergyTime * energyConfig.regenTime);
                }
            }
        }

        // check condition recovery
        int condMax = getMaxCondition();
        if (condition < condMax)
        {
            diffCond = currTime - regenCond;
            regenCondTime = Mathf.FloorToInt((float)diffCond / (float)condConfig.regenTime);
            int condRegen = regenCondTime * condConfig.regenInc;
            if (condRegen > 0)
            {
                modifyCondition(condRegen);
                if (condition < condMax)
                {
                    regenCond += (regenCondTime * condConfig.regenTime);
                }
            }
        }
    }

    public int getBaseStatsLimit()
    {
        BaseSystemConfig.ActivityTraining trainConf = SystemConfig.GetInstance().config.confActivity.training;
        // Example: limitBase 50, generation 2, level 3 and limitLvlinc 5 give 50 + 1 + 10 = 61.
        int result = trainConf.limitBase + (generation-1);
        result += (level-1) * trainConf.limitLvlinc;

        return result;
    }

    public BaseUser.UserTraining getTrainingData()
    {
        int currTime = UtilTime.GetCurrentTimestamp();
        return getTrainingData(currTime);
    }

    public BaseUser.UserTraining getTrainingData(int currTime)
    {
        // The comparison is strict, so training expiring exactly at currTime is still returned. An
        // expired record is not replaced; only a default built from it is returned.
        if (training.trainExpire < currTime)
        {
            return BaseUser.GetDefaultTrainingData(training);
        }
        else
        {
            return training;
        }
    }

    // set public variables
    public int regen_energy
    {
        set { regenEnergy = value; }
    }

    public BaseUser.UserClubDetail club_details
    {
        set { clubDetails = value; }
    }
}
