/*
 * Static helpers for club data. They pick the pro or amateur club config from a club ID's first
 * three characters and read per-season records from a user's history, with defaults when none
 * exist. They also total or average records across seasons and format them as text, build trophy
 * and logo texture names, and turn an RGB list into a Color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UtilClub {
	public const string LOGO_FREEAGENT = "logo_FreeAgent";
	public static string GetClubType(string clubID){
		// clubID needs at least three characters, or Substring throws.
		return clubID.Substring(0, 3);
	}

	public static BaseSystemConfig.ConfigProClub GetConfClub (string clubID){
		// Any prefix other than "PRO" gets the amateur config.
		if(GetClubType(clubID).Equals("PRO")){
			return SystemConfig.GetInstance().config.confProClubs;
		}else{
			return SystemConfig.GetInstance().config.confAmtClubs;
		}
	}
	
	const double defaultAvgRating = 6.0;
	public static double GetRecord(BaseUser.UserHistory history, BaseUser.REC_TYPE type) {
		// The type's integer value indexes records; with no history or no records, REC_AVGRATINGS
		// gives 6.0 and any other type gives 0.
		if(history != null && history.records != null && history.records.Count > 0)
			return history.records[(int)type];
		else if(type == BaseUser.REC_TYPE.REC_AVGRATINGS)
			return defaultAvgRating;
		else
			return 0;
	}
	
	public static double GetLastRecord(BaseUserClub user, BaseUser.REC_TYPE type) {
		BaseUser.UserHistory history = null;
		// The last entry is the latest season; with empty history, null is passed on so GetRecord
		// returns its default.
		if(user.history.Count > 0)
			history = user.history[user.history.Count - 1];
		return GetRecord(history, type);
	}
	
	public static string GetRecordString(BaseUser.UserHistory history, BaseUser.REC_TYPE type) {
		double record = GetRecord(history, type);
		string formatString = "n0";
		if(type == BaseUser.REC_TYPE.REC_AVGRATINGS){
			// Average ratings show one decimal place; every other record is shown as a whole
			// number.
			formatString = "n1";
		}
		return UtilTextFormat.FormatNumber(record, formatString);
	}
	
	public static string GetLastRecordString(BaseUserClub user, BaseUser.REC_TYPE type) {
		BaseUser.UserHistory history = null;
		if(user.history.Count > 0)
			history = user.history[user.history.Count - 1];
		return GetRecordString(history, type);
	}
	
	public static double GetTotalRecord(List<BaseUser.UserHistory> history, BaseUser.REC_TYPE type) {
		double result = 0.0;
		if(type == BaseUser.REC_TYPE.REC_AVGRATINGS) {
			double totalGames = 0.0;
			double totalRatings = 0.0;
			for (int i=0; i<history.Count; i++) {
				totalGames += history[i].records[(int)BaseUser.REC_TYPE.REC_APPS];
				// Average rating is the sum of REC_SRATINGS over the sum of REC_APPS, not an
				// average of per-season averages.
				totalRatings += history[i].records[(int)BaseUser.REC_TYPE.REC_SRATINGS];
			}
			// For example, 10 apps with 68 summed ratings give 6.8; zero apps, including an empty
			// list, give 6.0.
			if(totalGames == 0)
				result = defaultAvgRating; 
			else
				result = totalRatings / totalGames;
		} 
		else {
			// An empty history totals 0.
			for(int i=0; i<history.Count; i++)
				result += history[i].records[(int)type]; 
		}
		return result;
	}
	
	public static string GetTotalRecordString(List<BaseUser.UserHistory> history, BaseUser.REC_TYPE type) {
		double record = GetTotalRecord(history, type);
		string formatString = "n0";
		if(type == BaseUser.REC_TYPE.REC_AVGRATINGS){
			formatString = "n1";
		}
		return UtilTextFormat.FormatNumber(record, formatString);
	}
	
	public static string GetTrophyTexture(BaseClubTrophy trophy) {
		return GetTrophyTexture(trophy.name, trophy.compID, trophy.compType, trophy.rank);
	}
	
	public static string GetTrophyTexture(string name, string compID, string compType, int rank) {
		// For example, "CompTrophy Winner" with compID "X1", compType "LEAGUE" and rank 2 gives
		// "trophy_winner_X1_2"; other names only get the lowercased suffix.
		string result = "trophy_"+name.Replace("CompTrophy ", string.Empty).ToLower();
		if(name == "CompTrophy Winner" || name == "CompTrophy RunnerUp") {
			// Every compID starting with "CAL" shares one "_CAL" texture; a null or empty compID
			// appends only "_".
			if(!string.IsNullOrEmpty(compID) && compID.Substring(0, 3) == "CAL")
				result += "_CAL";
			else
				result += "_"+compID;
			if(compType == "LEAGUE")
				result += "_"+rank;
		}
		return result;
	}
	
	public static string GetClubLogo(string clubID) {
		return string.Format("logo_{0}", clubID);
	}
	
	public static Color GetJerseyColor(List<int> colorList) {
		// Indices 0 to 2 hold red, green and blue as 0 to 255, scaled to 0 to 1; alpha stays 1.
		return new Color(colorList[0] / 255f, colorList[1] / 255f, colorList[2] / 255f);
	}
}
