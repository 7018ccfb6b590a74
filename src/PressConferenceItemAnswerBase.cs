/*
 * Fills one press-conference answer row: the localized question with the answerer's last name, the
 * answer text, the local time, a side arrow with the club logo, and an optional spirit-gain badge.
 * SetData is virtual so list variants can add their own fields.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PressConferenceItemAnswerBase : MonoBehaviour {
    public UISprite iconSide;
    public UITextureSwitcher logoClub;
    public UILabel labelQuestion;
    public UILabel labelAnswer;
    public UILabel labelTime;
    public UILabel labelIncrSpirit;
    public GameObject containerSpirit;

    public virtual void SetData(string clubHome, string clubAway, BaseCompetitionData.PressConference.AnswerData answerData) {
        // The localization key is built from the question code, and the localized text's {0}
        // receives the answerer's last name.
        string localizeCode = string.Format("1013 PressConf - {0}", answerData.question_code);
        labelQuestion.text = string.Format(Localization.Get(localizeCode), answerData.name_last);
        labelAnswer.text = answerData.answer;
        labelTime.text = UtilTime.GetFormattedLocalTime(answerData.time, UtilTime.TimeFormat.HOURMINUTE);

        // Only the exact side "HOME" counts as home; any other value gets the flipped arrow, away
        // colour and away logo.
        if(answerData.side == "HOME") {
            iconSide.flip = UIBasicSprite.Flip.Nothing;
            iconSide.color = UtilColor.GetInstance().colorPressConfArrowHome;
            logoClub.loadTexture(UtilClub.GetClubLogo(clubHome));
        } else {
            iconSide.flip = UIBasicSprite.Flip.Horizontally;
            iconSide.color = UtilColor.GetInstance().colorPressConfArrowAway;
            logoClub.loadTexture(UtilClub.GetClubLogo(clubAway));
        }

        // Automatically show incr Spirit if there is
        if(answerData.incr_spirit > 0) {
            // The badge appears only for a positive increase; zero or a negative value hides it.
            containerSpirit.SetActive(true);
            labelIncrSpirit.text = string.Format(Localization.Get("0000 General - Increase"), UtilTextFormat.FormatNumber(answerData.incr_spirit));
        } else {
            containerSpirit.SetActive(false);
        }
    }
}
