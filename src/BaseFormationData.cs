using System.Collections.Generic;

/// <summary>
/// Formation name plus lineup of user IDs. An empty string marks a vacant slot.
/// </summary>
public class BaseFormationData {
	public string formation;
	public List<string> lineup;

	public BaseFormationData() {}

	/// <summary>
	/// Copies the lineup into a new list so edits do not reach source. source.lineup must not be
	/// null, or the List constructor throws.
	/// </summary>
	public BaseFormationData(BaseFormationData source) {
		this.formation = source.formation;
		this.lineup = new List<string>(source.lineup);
	}

	/// <summary>
	/// Blanks slots in place instead of removing them, so the count and slot positions stay aligned
	/// with the formation.
	/// </summary>
	public void cleanData(BaseClubData clubData) {
		if (this.lineup != null) {
			BaseSystemConfig systemConfig = SystemConfig.GetInstance().config;
			for (int i=0, j=this.lineup.Count; i<j; i++) {
				// Players no longer in members are blanked. Each ID that is still a member must
				// also be in memberData, or the lookup throws.
				if (clubData.members.Contains(this.lineup[i])) {
					BaseUserClub userClub = clubData.memberData[this.lineup[i]];
					// A slot is cleared here when either condition holds: a ban count above
					// zero or an injury state at or above the configured threshold.
					if (userClub.compCards.ban > 0 || userClub.injury.state >= systemConfig.confInjury.banStateLineup) {
						this.lineup[i] = string.Empty;
					}
				} else {
					this.lineup[i] = string.Empty;
				}
			}
		}
	}
}
