/*
 * Describes a friend entry with reputation, last login and club details. It is built either empty
 * as a real user or from a match NPC and its club, and isNPC records which.
 */
using UnityEngine;

public class BaseUserFriend : BaseUserInfo
{
    public int reputation;
    public int lastLogin;
    public BaseUser.UserClubDetail clubDetails;

    public bool isNPC;

    // constructor
    public BaseUserFriend()
    {
        isNPC = false;
    }

    // constructor for a friend NPC
    public BaseUserFriend(BaseUserMatchNpc userNPC, BaseClubMatch clubNPC)
    {
        // The implicit base constructor already created an avatar, but it is replaced below by the
        // NPC's own avatar object, which is then shared.
        userID = userNPC.userID;
        nameFirst = userNPC.nameFirst;
        nameLast = userNPC.nameLast;
        level = userNPC.level;
        generation = userNPC.generation;
        avatar = userNPC.avatar;
        reputation = 1;
        lastLogin = 0;
        clubDetails = new BaseUser.UserClubDetail();
        clubDetails.clubID = clubNPC.clubID;
        clubDetails.name = clubNPC.name;
        isNPC = true;
    }

    // set public variables
    public int last_login
    {
        set { lastLogin = value; }
    }

    public BaseUser.UserClubDetail club_details
    {
        set { clubDetails = value; }
    }
}
