// J21 press conference: the interview data of the next match and an answer sent to it.
using Newtonsoft.Json.Linq;
using Xunit;

public class PressConferenceTests : GameTest {
    [Fact]
    public void InterviewDataLoadsAndAnAnswerAddsTheUsersComment() {
        LogIn();
        PressConferenceGetter getter = PressConferenceGetter.GetInstance();
        getter.matchID = "match_003";
        bool loaded = false;
        getter.updatePressConferenceData(() => loaded = true);
        RunUntil(() => loaded);
        Assert.Equal("AMT0001", getter.dataPressConf.club_home);
        Assert.Equal(new[] { "Faro", "Varga" }, getter.dataPressConf.answers.ConvertAll(a => a.name_last));
        // The interview timestamp lies 129600 s (36 hours) ahead of the current time, with 100 s
        // of slack either way.
        Assert.InRange(getter.dataPressConf.timestamp - UtilTime.GetCurrentTimestamp(), 129500, 129700);

        JObject reply = null;
        // The callback feeds the reply's interviewdata back into the getter, so the checks below
        // read the synced data rather than the earlier fetch; the reply itself carries a spirit
        // increase of 5.
        CompetitionRequestHandler.SubmitInterviewAnswer("match_003", "Q03", "We play for the fans.", (type, content) => {
            getter.syncDataPressConference(content["interviewdata"]);
            reply = content;
        });
        RunUntil(() => reply != null);
        Assert.Equal(5, (int)reply["spiritincr"]);
        // Two answers were loaded before, so the user's own answer comes third, at index 2.
        BaseCompetitionData.PressConference.AnswerData mine = getter.dataPressConf.answers[2];
        Assert.Equal(UserSelf.GetInstance().userID, mine.user_id);
        Assert.Equal("We play for the fans.", mine.answer);
        Assert.Equal("EQPD0001", getter.dataPressConf.latest_equip["shoes"].itemID);
    }
}
