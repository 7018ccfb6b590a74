// J31 debug tools: the debug menu the loader adds in DEBUG_MODE builds (Z+X+C), and the challenge
// simulator that replays a recorded challenge turn by turn.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class DebugTests : GameTest {
    [Fact]
    public void TheDebugMenuTakesTheScenesTouchesUntilItCloses() {
        LogIn();
        // The debug menu exists only in DEBUG_MODE builds, so the test stops here otherwise.
        Assert.True(ConfigBuild.DEBUG_MODE);
        BoxCollider button = new GameObject("Button").AddComponent<BoxCollider>();
        BoxCollider disabled = new GameObject("Disabled Button").AddComponent<BoxCollider>();
        disabled.enabled = false;

        // What MainLoader.Update does while Z, X and C are held.
        DebugMode debug = Scenes.Loader.gameObject.AddComponent<DebugMode>();
        // Showing the menu turns off the scene's enabled colliders so that touches reach only the
        // menu.
        debug.showDebugMenu();
        Assert.False(button.enabled);
        EngineHost.RunFrame();
        // Showing again after a frame and then hiding still turns the button back on, while the
        // collider that was disabled before stays disabled.
        debug.showDebugMenu();
        debug.hideDebugMenu();
        Assert.True(button.enabled);
        Assert.False(disabled.enabled);
    }

    [Fact]
    public void TheChallengeSimulatorReportsTurnsWhoseRollsDifferFromTheRecording() {
        // The recording: the startup content and the challenger's data as the server gave them.
        LogIn();
        // The startup content is downloaded from the startup URL and unzipped, as the simulator
        // needs it.
        string startup = UtilGzip.GetPlainText(new System.Net.Http.HttpClient().GetByteArrayAsync(UtilUrlGetter.GetStartupUrl()).Result);
        JToken challenger = null;
        ActionRequest.GetInstance().requestData("profile.getuserselfalldata", null, (type, data) => challenger = data["chardata"]);
        RunUntil(() => challenger != null);
        // Three turns without op_rands, so the first replay has no recorded rolls to match.
        JArray turns = new JArray(new[] { "aggressive", "trick", "defensive" }.Select(act => new JObject { ["act_type"] = act }));
        string Replay() {
            // A new simulator per replay, so the second run does not reuse the first one's state.
            DebugChallengeSimulator simulator = Parts.Build<DebugChallengeSimulator>(false);
            simulator.startupContentBytes = new TextAsset(startup);
            // The token has three lines: the random seed and start, the challenger's data, and the
            // challenge with its turns.
            simulator.tokenText = new TextAsset("{\"randData\":{\"seed\":4242},\"randStart\":3}\n" + challenger.ToString(Newtonsoft.Json.Formatting.None) + "\n"
                + new JObject { ["act_data"] = new JObject { ["quest_id"] = "QST0004", ["turn_actions"] = turns } }.ToString(Newtonsoft.Json.Formatting.None));
            // Console output is captured for the one frame the simulator runs in, and the finally
            // block restores the console even if that frame throws.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try {
                simulator.gameObject.SetActive(true);
                EngineHost.RunFrame();
            } finally {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        string first = Replay();
        // 19 is the length of the "oprands generated: " prefix, so each value keeps only the rolls
        // of one turn.
        string[] generated = first.Split('\n').Where(l => l.StartsWith("oprands generated: ")).Select(l => l.Substring(19).Trim()).ToArray();
        Assert.Equal(3, generated.Length);
        Assert.Contains("Different oprands!", first);

        // The rolls generated with the same seed are written back as the recording, so the second
        // replay matches every turn and plays all three to their end.
        for (int i = 0; i < 3; i++) turns[i]["op_rands"] = JArray.Parse(generated[i]);
        string second = Replay();
        Assert.DoesNotContain("Different oprands!", second);
        Assert.Equal(3, second.Split('\n').Count(l => l.StartsWith("End Turn Stamina")));
    }
}
