using UnityEngine;

/// <summary>
/// One competition of the club's season and how far the club got in it. A null competition shows
/// an empty slot.
/// </summary>
public class ClubItemProgression : MonoBehaviour
{
	public GameObject contentObject;
	public UITextureSwitcher compLogoTexture;
	public UILabel compNameLabel;
	public UILabel stateLabel;

	private BaseClubData.ClubCompetition mCompetition;

	public void setProgression(BaseClubData.ClubCompetition competition)
	{
		mCompetition = competition;
	}

	public void refresh()
	{
		if (mCompetition == null)
		{
			contentObject.SetActive(false);
			return;
		}
		contentObject.SetActive(true);

		compLogoTexture.loadTexture(UtilCompetition.GetCompLogo(mCompetition.compID));
		compNameLabel.text = mCompetition.compFullname;

		// The state is a round key; an eliminated club shows it in the "out" form, as the
		// competition screen does.
		string state = Localization.Get(mCompetition.state);
		if (mCompetition.eliminated)
		{
			stateLabel.text = string.Format(Localization.Get("1201 Position - Out"), state);
			stateLabel.color = UtilColor.GetInstance().colorOut;
		}
		else
		{
			stateLabel.text = state;
			stateLabel.color = Color.white;
		}
	}
}
