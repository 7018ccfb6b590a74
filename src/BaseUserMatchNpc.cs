/*
 * Gives a match NPC placeholder injury and training records at construction, and syncRecPos copies
 * the computed recommended positions into recPos.
 */
using UnityEngine;

public class BaseUserMatchNpc : BaseUserClub
{
    // constructor
    public BaseUserMatchNpc()
    {
        injury = new BaseUser.UserInjury();
        injury.state = -1;
        training = new BaseUser.UserTraining();
        // With int.MaxValue, a check such as trainExpire < currTime never treats this training as
        // expired.
        training.trainExpire = int.MaxValue;
    }

    // public functions
    public void syncRecPos()
    {
        recPos = getRecPos();
    }
}
