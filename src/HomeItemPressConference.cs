/*
 * Runs the press-conference entry on the match panel. activatePressConference switches between the
 * active and disabled containers and the button-scale effect. updateData counts stored answers per
 * side for a match, and openPressConference opens the scene only while the active container is
 * shown.
 */
using UnityEngine;

public class HomeItemPressConference : MonoBehaviour
{
    public GameObject containerPressConfActive;
    public GameObject containerPressConfDisabled;

    public UILabel labelAnswersHome;
    public UILabel labelAnswersAway;

    // ======================================================== //

	public void activatePressConference(bool value)
	{
		containerPressConfActive.SetActive(value);
		containerPressConfDisabled.SetActive(!value);

		GetComponent<UIButtonScale>().enabled = value;
	}

    public void updateData(string matchID)
    {
        int kandangCount = 0;
        int tandangCount = 0;

		BaseCompetitionData.PressConference data = PressConferenceGetter.GetInstance().dataPressConf;
		// Both counts stay 0 when the stored press conference is for another match or has no
		// answers. Any side other than "HOME" counts toward tandangCount.
		if (data.match_id == matchID)
        {
			if (data.answers != null)
            {
                foreach (var ans in data.answers)
                {
                    if (ans.side == "HOME")
                    {
                        kandangCount++;
                    }
                    else
                    {
                        tandangCount++;
                    }
                }
			}
		}

		labelAnswersHome.text = UtilTextFormat.FormatNumber(kandangCount);
        labelAnswersAway.text = UtilTextFormat.FormatNumber(tandangCount);
    }

    public void openPressConference()
    {
        if(!containerPressConfActive.activeSelf) return;

        SceneManager.GetInstance().gotoScene("1013 Press Conference");
    }
}
