/*
 * Builds a to-do card for one of today's club fixtures. It labels a one-hour slot from the local
 * hour and picks status text, color and whether the match can be opened from the current and match
 * server hours and the live flag. The card counts as done once the match is recorded as watched.
 * adjustButton and go then send the hotlink either into the match screen or to the club screen.
 */
using UnityEngine;

public class TodoMatchView : TodoType 
{
	private string hashID;
	private int live;
	
	private bool showMatch;
	private bool matchWatched;
	
	public void initialize(BaseCompetitionData.ClubFixturesData fixtureData, int liveHour, System.DateTime timeData, System.DateTime current)
	{
		this.hashID = fixtureData.hashID;
		this.live = fixtureData.live;
		
		int now = UtilTime.GetCurrentTimestamp();
		int timeStart = liveHour;
        // The slot covers one hour from liveHour, e.g. 19 gives "19:00 - 20:00" and 23 gives
        // "23:00 - 24:00".
        int timeEnd = liveHour + 1;
		this.matchWatched = UserPersistence.GetInstance().matches.isMatchWatched(hashID);

		string timeFormat = string.Format("{0:00}:00 - {1:00}:00", timeStart, timeEnd);
        string statusFormat = string.Empty;
        string icon = "todolist_icon_watchmatch_01";
		int statusColor = 0;
		
		// Checks run in order: a match whose server hour is still ahead is upcoming whatever live
		// says. After that, a negative live value means delayed, an hour or more past means ended,
		// and anything else means live. E.g. a match at 14 with current hour 15 is ended unless
		// live is negative.
		if (current.Hour < timeData.Hour)
		{
			// Not yet reached the match time
			statusColor = TodoContent.COLOR_WHITE;
			statusFormat = string.Format(Localization.Get("0000 ToDo - Match Live Next"),
				UtilTime.GetFormattedTimeLeft(fixtureData.timestamp - now, UtilTime.TimeFormat.HOURMINUTE));
			showMatch = false;
		}
		else if (fixtureData.live < 0)
		{
			// Delayed
			statusColor = TodoContent.COLOR_GRAY;
			statusFormat = Localization.Get("0000 ToDo - Match Live Delayed");
			showMatch = false;
		}
		else if (current.Hour >= timeData.Hour + 1)
		{
			// Ended
			statusColor = TodoContent.COLOR_GRAY;
			statusFormat = Localization.Get("0000 ToDo - Match Live End");
			showMatch = true;
			
			// Special case
			icon = "todolist_icon_spesialquest_01";

		}
		else
		{
			// Live
			statusColor = TodoContent.COLOR_GREEN;
			statusFormat = Localization.Get("0000 ToDo - Match Live Start");
			showMatch = true;
		}
			
		
		string compName = ClubFixtureGetter.GetInstance().getCompFullname()[fixtureData.compID];
		string matchupName = string.Empty;
		
		// The opponent is whichever side is not the player's club.
		if (fixtureData.clubHome.Equals(UserSelf.GetInstance().clubDetails.clubID))
		{
			// Home
			matchupName = fixtureData.clubAway;
		}
		else
		{
			// Away
			matchupName = fixtureData.clubHome;
		}
		
		string clubName = ClubFixtureGetter.GetInstance().getClubName()[matchupName];
		string matchTitle = string.Format(Localization.Get("0000 ToDo - Match Live Title"), clubName);

		TodoContent content = GetComponent<TodoContent>();
        TodoContent.State state = matchWatched ? TodoContent.State.Success : TodoContent.State.Ongoing;

        content.setContent(icon, compName, matchTitle, timeFormat, statusFormat, statusColor, state);
		
	}
	
	public override bool isCompleted()
	{
		return matchWatched;
	}
	
	public override void adjustButton(ButtonHotlink hotlinkButton)
	{
		if (showMatch)
		{
			hotlinkButton.showDirect(Localization.Get("0000 ToDo - Match Live Watch"), go, null);
		}
		else
		{
			hotlinkButton.showDirect(Localization.Get("0000 ToDo - Match Live Fixtures"), go, null);
		}
	}
	
	private void go()
	{
		if (showMatch)
		{
			UserSelf user = UserSelf.GetInstance();
			MatchController.SetUpMatchComp(user.userID, user.clubDetails.clubID, hashID, (live == 1));
			ChangeScene.Go("1012 Match Screen");
		}
		else
		{
			ClubScreen.SubmenuNext = 0;
			ChangeScene.Go("1101 Club Screen");
		}
	}
}
