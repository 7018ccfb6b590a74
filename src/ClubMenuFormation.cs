using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The club's probable formation and line-up for its next match, laid out on the pitch.
/// Each time it is shown it first brings the club hub data up to date.
/// </summary>
public class ClubMenuFormation : MonoBehaviour
{
	public UILabel formationLabel;
	/// <summary>
	/// One jersey per line-up slot, in slot order.
	/// </summary>
	public List<ClubItemJersey> jerseyList;

	void OnEnable()
	{
		ClubHubGetter.GetInstance().updateClubData(onSyncClub);
	}

	/// <summary>
	/// Same layout as the suggest pitch: slots 0 and 11 wear the away colours, and empty slots
	/// hide their jersey.
	/// </summary>
	private void onSyncClub()
	{
		BaseClubData clubData = UserSelf.GetInstance().clubData;
		BaseFormationProbable probable = ClubHubGetter.GetInstance().getClubProbable();

		formationLabel.text = probable.formation;
		Vector3[] positions = UtilCompetition.GetFormationPosition(probable.formation);
		string[] roles = UtilCompetition.GetRoleStrings(probable.formation);

		for (int i = 0; i < jerseyList.Count; i++)
		{
			ClubItemJersey jersey = jerseyList[i];
			if (i < positions.Length)
			{
				jersey.transform.localPosition = positions[i];
			}

			string memberID = i < probable.lineup.Count ? probable.lineup[i] : string.Empty;
			if (string.IsNullOrEmpty(memberID))
			{
				jersey.hideJersey();
				continue;
			}

			BaseClubData.ClubJerseyColor jerseyColor = (i == 0 || i == 11) ? clubData.jerseyColors.away : clubData.jerseyColors.home;
			bool injured = clubData.memberData[memberID].injury.state > -1;
			jersey.setJerseyData(jerseyColor.shirts, jerseyColor.number, clubData.shirtNumbers[memberID], roles[i], injured);
			jersey.refresh();
		}
	}
}
