// J22 fame: the leaderboards from the home hub, and the ranks the leaderboard view loads as it scrolls.
using Newtonsoft.Json.Linq;
using Xunit;

public class FameTests : GameTest {
    /// <summary>
    /// Logs in and asks the home hub for its data, which fills the leaderboard getter. It waits
    /// until at least one board is there and no request is pending, then returns the first board.
    /// </summary>
    private BaseLeaderboardData LogInWithLeaderboards() {
        LogIn();
        HomeHubGetter.GetInstance().updateHomeData(0);
        RunUntil(() => FameLeaderboardGetter.GetInstance().getLeaderboardData().Count > 0 && ActionRequest.GetInstance().isRequestDataReady());
        return FameLeaderboardGetter.GetInstance().getLeaderboardData()[0];
    }

    [Fact]
    public void MissingRanksAreLoadedIntoTheirLeaderboard() {
        BaseLeaderboardData league = LogInWithLeaderboards();
        Assert.Equal(new[] { "Regional League", "Zero Championship" },
            FameLeaderboardGetter.GetInstance().getLeaderboardData().ConvertAll(l => l.categoryName));
        // After the hub data only 8 of ranks 0 to 15 are loaded, and getRankRange counts only the
        // ranks present.
        Assert.Equal(8, league.getRankRange(0, 15).Count);

        bool? renewed = null;
        // Ranks 7 to 10 are not all loaded, so the getter sends a request and does not call back
        // right away.
        FameLeaderboardGetter.GetInstance().getRankRange(league, 7, 10, (isRenewed, token) => renewed = isRenewed);
        Assert.Null(renewed);
        RunUntil(() => renewed != null);
        // The reply does not carry newdata, so the callback gets false and the ranks are merged
        // into the board that is already there.
        Assert.False(renewed);
        Assert.Equal(new[] { "N. Varga", "P. Okafor", "M. Silva", "K. Ito", "L. Hart", "L. Berg" },
            league.getRankRange(7, 12).ConvertAll(r => r.name));
        // After the reply, all 16 positions from 0 to 15 are filled.
        Assert.Equal(16, league.getRankRange(0, 15).Count);
    }

    [Fact]
    public void LoadedRanksComeFromTheCacheAndNewDataRenewsTheBoard() {
        BaseLeaderboardData league = LogInWithLeaderboards();
        bool? renewed = null;
        JToken board = null;
        // Ranks 0 to 6 are already loaded, so the callback runs at once with false and no board
        // token, and no request is sent.
        FameLeaderboardGetter.GetInstance().getRankRange(league, 0, 6, (isRenewed, token) => { renewed = isRenewed; board = token; });
        Assert.False(renewed);
        Assert.Null(board);

        Parts.Serve("actions/profile.getleaderboardrank", "{\"error\":\"#0\",\"ret_data\":{\"newdata\":true,\"categorytype\":0,\"ranklist\":[{\"index\":7,\"rank\":8,\"userID\":\"USR2000001\",\"name\":\"N. Varga\"}],"
            + "\"leaderboard\":[{\"categoryID\":\"CMP0001\",\"categoryName\":\"Regional League\",\"categoryType\":0,\"lastIndex\":0,\"selfIndex\":0,"
            + "\"rankDataList\":[{\"index\":0,\"rank\":1,\"userID\":\"$user_id\",\"name\":\"L. Hart\"}]}]}}");
        // The served reply now sets newdata and carries a fresh leaderboard list.
        renewed = null;
        FameLeaderboardGetter.GetInstance().getRankRange(league, 7, 8, (isRenewed, token) => { renewed = isRenewed; board = token; });
        RunUntil(() => renewed != null);
        // With newdata, the callback gets true and the reply's leaderboard array, which the caller
        // is left to redraw from.
        Assert.True(renewed);
        Assert.Equal("L. Hart", (string)board[0]["rankDataList"][0]["name"]);
        // A renewed board does not take the ranklist into the old board object, so its position 7
        // stays empty.
        Assert.Null(league.rankDataList[7]);
    }
}
