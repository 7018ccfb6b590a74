// Stand-in for the game's server and chat server: the console start of both.
using System;
using System.Threading;

/// <summary>
/// dotnet run --project stubs/Server -- [--port N] [--data DIR]
/// Starts the game server stand-in (default port 18080, the data folder beside the program) and the
/// chat stand-in, and runs until killed.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        int port = GameServer.DEFAULT_PORT;
        string dataDir = null;
        for (int i = 0; i + 1 < args.Length; i++) {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--data") dataDir = args[++i];
        }
        GameServer.Start(port, dataDir);
        ChatStandIn.Start();
        Thread.Sleep(Timeout.Infinite);
    }
}
