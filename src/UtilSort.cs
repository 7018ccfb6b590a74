/*
 * Sorts friend lists and club member lists in ascending order by a chosen criterion. Club sorts
 * reorder clubData.members, a list of string keys. Their comparers resolve each key through the
 * static RefClubData, and sometimes RefCompFunc or RefSortType. Each entry point sets these fields
 * before calling Sort and clears RefClubData afterwards, so the comparers depend on that shared
 * static state being set first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilSort
{
	public enum TYPE_SORT
	{
		PLAYER_NAME,
		FAME,
		LEVEL,
		GEN,
		REC_POS,
		SHIRT_NUMBER,
		STAT_APPS,
		STAT_YCARD,
		STAT_RCARD,
		STAT_GOAL,
		STAT_ASSIST,
		STAT_TACKLE,
		STAT_SAVE,
		STAT_CLEANSHEET,
		STAT_MOM,
		STAT_AVGRATING
	}
	
	private delegate int CompareUser (BaseUserInfo a, BaseUserInfo b);
	
	private static BaseClubData RefClubData;
	private static BaseUser.REC_TYPE RefSortType;
	
	private static CompareUser RefCompFunc;
	
	/// <summary>
	/// Clears the static references and returns RefSortType to REC_APPS.
	/// </summary>
	public static void Reset()
	{
		RefClubData = null;
		RefCompFunc = null;
		RefSortType = BaseUser.REC_TYPE.REC_APPS;
	}
	
	public static void SortClubMember(BaseClubData clubData, TYPE_SORT sortType)
	{
		// FAME and any unlisted type leave the member list unchanged.
		switch(sortType)
		{
			case TYPE_SORT.PLAYER_NAME:
			case TYPE_SORT.LEVEL:
			case TYPE_SORT.GEN:
				SortUserClub(clubData, sortType);
				break;
			
			case TYPE_SORT.REC_POS:
			case TYPE_SORT.SHIRT_NUMBER:
				SortClubData(clubData, sortType);
				break;
			
			case TYPE_SORT.STAT_APPS:
			case TYPE_SORT.STAT_YCARD:
			case TYPE_SORT.STAT_RCARD:
			case TYPE_SORT.STAT_GOAL:
			case TYPE_SORT.STAT_ASSIST:
			case TYPE_SORT.STAT_TACKLE:
			case TYPE_SORT.STAT_SAVE:
			case TYPE_SORT.STAT_CLEANSHEET:
			case TYPE_SORT.STAT_MOM:
			case TYPE_SORT.STAT_AVGRATING:
				SortStatsRecord(clubData, sortType);
				break;
		}
	}
	
	public static void SortUserFriend(List<BaseUserFriend> userList, TYPE_SORT sortType)
	{
		// Only name, level, generation and fame apply to friends; other types leave the list as it
		// is.
		switch(sortType)
		{
			case TYPE_SORT.PLAYER_NAME:
				userList.Sort(SortByName);
				break;
			
			case TYPE_SORT.LEVEL:
				userList.Sort(SortByLevel);
				break;
			
			case TYPE_SORT.GEN:
				userList.Sort(SortByGen);
				break;
			
			case TYPE_SORT.FAME:
				userList.Sort(SortByFame);
				break;
		}
	}
	
	public static void SortUserClub(BaseClubData clubData, TYPE_SORT sortType)
	{
		RefClubData = clubData;
		switch(sortType)
		{
			case TYPE_SORT.PLAYER_NAME:
				RefCompFunc = SortByName;
				break;
			
			case TYPE_SORT.LEVEL:
				RefCompFunc = SortByLevel;
				break;
			
			case TYPE_SORT.GEN:
				RefCompFunc = SortByGen;
				break;
		}
		// SortUserFromClub maps each key to its BaseUserClub entry in memberData and then uses the
		// chosen BaseUserInfo comparer.
		clubData.members.Sort(SortUserFromClub);
		RefCompFunc = null;
		RefClubData = null;
	}
	
	public static void SortClubData(BaseClubData clubData, TYPE_SORT sortType)
	{
		RefClubData = clubData;
		switch(sortType)
		{
			case TYPE_SORT.REC_POS:
				clubData.members.Sort(SortByRecPos);
				break;
			
			case TYPE_SORT.SHIRT_NUMBER:
				clubData.members.Sort(SortByShirtNumber);
				break;
		}
		RefClubData = null;
	}
	
	public static void SortStatsRecord(BaseClubData clubData, TYPE_SORT sortType)
	{
		RefClubData = clubData;
		switch(sortType)
		{
			case TYPE_SORT.STAT_APPS:
				RefSortType = BaseUser.REC_TYPE.REC_APPS;
				break;
			
			case TYPE_SORT.STAT_YCARD:
				RefSortType = BaseUser.REC_TYPE.REC_YCARDS;
				break;

			case TYPE_SORT.STAT_RCARD:
				RefSortType = BaseUser.REC_TYPE.REC_RCARDS;
				break;
			
			case TYPE_SORT.STAT_GOAL:
				RefSortType = BaseUser.REC_TYPE.REC_GOALS;
				break;
			
			case TYPE_SORT.STAT_ASSIST:
				RefSortType = BaseUser.REC_TYPE.REC_ASSISTS;
				break;
			
			case TYPE_SORT.STAT_TACKLE:
				RefSortType = BaseUser.REC_TYPE.REC_TACKLE;
				break;
			
			case TYPE_SORT.STAT_SAVE:
				RefSortType = BaseUser.REC_TYPE.REC_KEEPERSAVE;
				break;
			
			case TYPE_SORT.STAT_CLEANSHEET:
				RefSortType = BaseUser.REC_TYPE.REC_CSHEETS;
				break;
			
			case TYPE_SORT.STAT_MOM:
				RefSortType = BaseUser.REC_TYPE.REC_MOM;
				break;
			
			case TYPE_SORT.STAT_AVGRATING:
				RefSortType = BaseUser.REC_TYPE.REC_AVGRATINGS;
				break;
		}
		
		// RefSortType stays set after this sort; only RefClubData is cleared.
		clubData.members.Sort(SortByStatRecord);
		RefClubData = null;
	}
	
	private static int SortUserFromClub(string a, string b)
	{
		BaseUserClub userA = RefClubData.memberData[a];
		BaseUserClub userB = RefClubData.memberData[b];
		
		return RefCompFunc(userA, userB);
	}
	
	private static int SortByName(BaseUserInfo a, BaseUserInfo b)
	{
		string nameA = a.getFullName();
		string nameB = b.getFullName();
		
		return nameA.CompareTo(nameB);
	}
	
	private static int SortByLevel(BaseUserInfo a, BaseUserInfo b)
	{
		int levelA = a.level;
		int levelB = b.level;
		
		return levelA.CompareTo(levelB);
	}
	
	private static int SortByGen(BaseUserInfo a, BaseUserInfo b)
	{
		int genA = a.generation;
		int genB = b.generation;
		
		return genA.CompareTo(genB);
	}
	
	private static int SortByFame(BaseUserFriend a, BaseUserFriend b)
	{
		int repuA = a.reputation;
		int repuB = b.reputation;
		
		return repuA.CompareTo(repuB);
	}
	
	private static int SortByRecPos(string a, string b)
	{
		// Members are ordered by their first recommended position in this sequence, so GK sorts
		// before ST.
		string[] posSequence = new string[]{"ANY", "GK", "CB", "WB", "MF", "MW", "ST"};
		
		string posA = RefClubData.memberData[a].recPos[0];
		string posB = RefClubData.memberData[b].recPos[0];
		
		int indexA = UtilGeneral.GetArrayIndex(posSequence, posA);
		int indexB = UtilGeneral.GetArrayIndex(posSequence, posB);
		
		// Equal positions fall back to comparing member keys, which keeps the order deterministic;
		// shirt number and stat sorts do the same.
		if(indexA == indexB) return a.CompareTo(b);
		else return indexA.CompareTo(indexB);
	}
	
	private static int SortByShirtNumber(string a, string b)
	{
		int numberA = RefClubData.shirtNumbers[a];
		int numberB = RefClubData.shirtNumbers[b];
		
		if(numberA == numberB) return a.CompareTo(b);
		else return numberA.CompareTo(numberB);
	}
	
	private static int SortByStatRecord(string a, string b)
	{
		// Compares each member's last record for RefSortType as a double, smallest first.
		double statsA = UtilClub.GetLastRecord(RefClubData.memberData[a], RefSortType);
		double statsB = UtilClub.GetLastRecord(RefClubData.memberData[b], RefSortType);
		
		if(statsA == statsB) return a.CompareTo(b);
		else return statsA.CompareTo(statsB);
	}
}
