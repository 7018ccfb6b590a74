/*
 * Holds a user's identity: ID, first and last name, level, generation and avatar. It formats full
 * and short display names by passing the name fields into localized templates.
 */
using UnityEngine;

public class BaseUserInfo : BaseUser
{
    public string userID;
    public string nameFirst;
    public string nameLast;
    public int level;
    public int generation;
    public BaseUser.UserAvatar avatar;

    // constructor
    public BaseUserInfo()
    {
        avatar = new BaseUser.UserAvatar();
    }

    // public functions
    public string getFullName()
    {
        return string.Format(Localization.Get("0000 General - Full Name"), nameFirst, nameLast);
    }

    public string getShortName()
    {
        // Only the first character of nameFirst is passed, as argument 0, so an empty nameFirst
        // throws IndexOutOfRangeException and a null one throws NullReferenceException.
        return string.Format(Localization.Get("0000 General - Short Name"), nameFirst[0], nameLast);
    }

    // set public variables
    public string user_id
    {
        set { userID = value; }
    }

    public string name_first
    {
        set { nameFirst = value; }
    }

    public string name_last
    {
        set { nameLast = value; }
    }
}
