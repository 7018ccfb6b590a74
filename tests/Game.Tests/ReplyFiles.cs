// Helpers of the job tests: a test's own server replies, and what the server stand-in was sent.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

public static class ReplyFiles {
    /// <summary>The action type's reply {"error", "ret_data"} in the test's own server folder.</summary>
    public static void Action(string actType, string error, string retData = "{}") {
        Write("actions/" + actType + ".json", "{\"error\":\"" + error + "\",\"ret_data\":" + retData + "}");
    }

    /// <summary>A file of the test's own server folder (set by ServeStartup or LogIn).</summary>
    public static void Write(string file, string text) {
        string path = Path.Combine(GameServer.OverrideDir, file);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    /// <summary>The shipped reply data of an action type.</summary>
    public static JObject Shipped(string actType) {
        return (JObject)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "actions", actType + ".json")))["ret_data"];
    }
}

/// <summary>The console while it is open: the server stand-in logs each action a batch carries.</summary>
public sealed class ServerLog : IDisposable {
    private readonly TextWriter original = Console.Out;
    private readonly StringWriter text = new StringWriter();
    private readonly TextWriter writer;

    public ServerLog() {
        writer = TextWriter.Synchronized(text);
        Console.SetOut(writer);
    }

    /// <summary>How many batches carried the queued action, or asked for the action's reply.</summary>
    public int Queued(string actType) { return Count("[server] action queued " + actType + "\n"); }
    public int Asked(string actType) { return Count("[server] action " + actType + " user"); }

    private int Count(string line) {
        string all;
        lock (writer) all = text.ToString().Replace("\r\n", "\n");
        int count = 0;
        for (int at = all.IndexOf(line); at >= 0; at = all.IndexOf(line, at + 1)) count++;
        return count;
    }

    public void Dispose() { Console.SetOut(original); }
}
