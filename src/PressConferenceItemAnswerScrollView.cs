/*
 * Scroll-list answer row that fills the shared fields through the base class, then sets and
 * redraws a 2D avatar.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PressConferenceItemAnswerScrollView : PressConferenceItemAnswerBase {
    public AvatarItem avatar2D;

    public override void SetData(string clubHome, string clubAway, BaseCompetitionData.PressConference.AnswerData answerData) {
        base.SetData(clubHome, clubAway, answerData);
        avatar2D.setAvatar(answerData.avatar);
        avatar2D.refresh();
    }
}
