/*
 * Maps the account's intro phase to the name of the next scene to load, and holds numeric IDs for
 * the intro goals and the phase strings.
 */
using UnityEngine;

public class UtilTutorial
{
	public const int INTRO_GOALS_COMPLETE_QUEST = 1;
	public const int INTRO_GOALS_TRAIN_CHARACTER = 2;
	public const int INTRO_GOALS_USE_SPORTS_LAB = 3;
	public const int INTRO_GOALS_USE_SKILL_CARD = 4;
	public const int INTRO_GOALS_JOIN_CLUB = 5;
	public const int INTRO_GOALS_FORMATION = 6;
	public const int INTRO_GOALS_LEVEL7 = 7;
	public const int INTRO_GOALS_DO_CHALLENGE_PVP = 8;
	public const int INTRO_GOALS_LEVEL8 = 9;
	public const int INTRO_GOALS_DO_FRIENDLY_MATCH = 10;
	public const int INTRO_GOALS_LEVEL11 = 11;
	public const int INTRO_GOALS_DO_SIDE_JOB = 12;
	public const int INTRO_GOALS_OPEN_TO_DO = 13;
	public const int INTRO_GOALS_NEXT_LOGIN = 14;
	/// <summary>
	/// Equals the highest goal ID, since goal IDs run from 1 to 14.
	/// </summary>
	public const int NUM_INTRO_GOALS = 14;

	public const string PHASE_REGISTRATION = "registration";
	public const string PHASE_MATCHINTRO = "matchintro";
	public const string PHASE_HOME = "home";

	public static string GetNextIntroScene()
	{
		var introPhase = UserAccount.GetInstance().introPhase;
		switch (introPhase)
		{
			case "":
				return "0104 Registration Screen";

			case PHASE_REGISTRATION:
				// Stores the cutscene ID as a side effect before the scene name is returned.
				IntroCutsceneControl.CutsceneID = "SCNIN001";
				return "4004 Introduction Cutscene";

			case PHASE_MATCHINTRO:
				return "4003 Introduction Level Up";
				
			case PHASE_HOME:
				return "0201 Home Screen";
				
			// An unrecognized phase logs an error and returns null instead of a scene name.
			default:
				Debug.LogError("Unknown Intro Phase : " + introPhase);
				return null;
		}
	}
}
