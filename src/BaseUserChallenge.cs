using UnityEngine;

public class BaseUserChallenge : BaseUserStats
{
    public BaseUser.UserClubDetail clubDetails = null;

    public BaseUser.UserChallenge challenge = null;
    public int fetchtime = 0;
    public int randseed = 0;
    public bool ishuman = false;

    // set public variables
    public BaseUser.UserClubDetail club_details
    {
        set { clubDetails = value; }
    }

    // public functions
    public void checkAtMatchDataRetrieval(int currTime)
    {
        BaseSystemConfig.ConfigEnergy condConfig = SystemConfig.GetInstance().config.confCondition;

        // check injury (it might affect max condition)
        checkInjuryRecovery(currTime);

        // check cardlocked slots condition (it may affect max. condition too)
        checkCardSlots(currTime);

        // check condition recovery
        int diffCond = currTime - regenCond;
        // Whole regen turns since regenCond; e.g. 250s elapsed with regenTime 60 gives 4 turns and
        // 10s carried over.
        int nCondRegenTurns = Mathf.FloorToInt((float)diffCond / (float)condConfig.regenTime);
        int condRegen = nCondRegenTurns * condConfig.regenInc;

        // Injury and slot checks run first because they may lower the max the clamp uses.
        if (condRegen > 0)
        {
            int condMax = getMaxCondition();

            condition += condRegen;
            condition = Mathf.Clamp(condition, condConfig.min, condMax);
            // Advance only by the turns consumed, so the partial turn's leftover time still counts
            // next check.
            regenCond += (nCondRegenTurns * condConfig.regenTime);
        }
    }
}
