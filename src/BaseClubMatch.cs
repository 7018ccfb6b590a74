/*
 * Extends club data for a match: setting the lineup rebuilds memberData and shirtNumbers from it.
 */
using System.Collections.Generic;

public class BaseClubMatch : BaseClubData {
	private List<string> _lineup;

	public List<string> lineup {
		get {
			return _lineup;
		}
		set {
			_lineup = value;
			SystemMatchNPC systemMatchNPC = SystemMatchNPC.GetInstance();
			// New dictionaries replace the old ones, so ids dropped from the lineup lose their
			// entries. Numbers follow lineup order from 1, so [a, b, c] gives 1, 2, 3.
			this.memberData = new Dictionary<string, BaseUserClub>();
			this.shirtNumbers = new Dictionary<string, int>();
			int num = 1;
			using (List<string>.Enumerator enumerator = this._lineup.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					string current = enumerator.Current;
					this.memberData[current] = (BaseUserClub)systemMatchNPC.getNPCDataById(current);
					this.shirtNumbers[current] = num++;
				}
			}
		}
	}
}
