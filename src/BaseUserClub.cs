/*
 * Adds club data to the shared stats base: spirit, recorded positions, competition cards and
 * history. All three collections are created empty in the constructor, so they start non-null.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseUserClub : BaseUserStats
{
    public int spirit;
    public List<string> recPos;
    public BaseUser.UserCompCard compCards;

    public List<BaseUser.UserHistory> history;

    // constructor
    public BaseUserClub()
    {
        recPos = new List<string>();
        compCards = new BaseUser.UserCompCard();

        history = new List<BaseUser.UserHistory>();
    }

    // set public variables
    public List<string> rec_pos
    {
        // The caller's list becomes the stored list itself, shared rather than copied.
        set { recPos = value; }
    }

    public BaseUser.UserCompCard comp_cards
    {
        set { compCards = value; }
    }
}
