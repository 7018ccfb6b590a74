// Harness of the job tests: the server stand-ins started once, and for each test a fresh persistent
// folder, a reset engine and game, and the limit check set up as a signed build and its server leave it.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using UnityEngine;
using Xunit;

// The engine and the game's singletons are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    private readonly string privateKey;

    /// <summary>This test's public key, made at run time; nothing of the pair is written to the repo.</summary>
    protected readonly string PublicKey;

    protected GameTest() {
        GameServer.Start();
        ChatStandIn.Start();
        Application.persistentDataPath = Path.Combine(folder, "PersistentData");
        ResetGame();
        EngineHost.LevelLoaded += OnLevelLoaded;

        RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
        AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
        privateKey = Pem(pair.Private);
        PublicKey = Pem(pair.Public);
        UserPersistence.SaveAppsLimitInfo(LimitInfo(0));
        UtilGeneral.PublicKeyRSA = PublicKey;
    }

    /// <summary>The engine and the game's static state as a new process has them; PlayerPrefs stay.</summary>
    protected static void ResetGame() {
        GameServer.OverrideDir = null;
        EngineHost.Reset();
        UtilGeneral.DestroyInstance();
        UtilGeneral.ResetInstance();
        ActionRequest.Destroy();
        LoginRequest.Destroy();
        SplashScreen.FlagRelogin = false;
    }

    /// <summary>Limit info as the server signs it: no action url, and timeLimit (0: none).</summary>
    protected string LimitInfo(long timeLimit) {
        return UtilCryptoRsa.RsaEncryptWithPrivate("{\"urlAction\":\"\",\"timeLimit\":" + timeLimit + "}", privateKey);
    }

    /// <summary>The server's startup content with this limit info in place of the shipped empty one.</summary>
    protected void ServeStartup(string limitInfo) {
        string dir = Path.Combine(folder, "ServerData");
        Directory.CreateDirectory(dir);
        JsonSerializerSettings keepText = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        JObject startup = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "startup.json")), keepText);
        startup["appslimitinfo"] = limitInfo;
        File.WriteAllText(Path.Combine(dir, "startup.json"), startup.ToString());
        GameServer.OverrideDir = dir;
    }

    /// <summary>Loads the first scene, runs until the title asks for a tap and taps the start label.</summary>
    protected static void StartAndTap() {
        Application.LoadLevel("0101 Splash Screen");
        RunUntil(() => Scenes.TitleAsksForTap);
        UICamera.Click(Scenes.Loading.labelStart.gameObject);
    }

    /// <summary>Logs in through the title as a returning user; done when the user's data is in
    /// UserSelf and the next scene is loaded.</summary>
    protected void LogIn() {
        ServeStartup(LimitInfo(0));
        UserPersistence.SetUserIDAndGUID("USR1000001", "0123456789abcdef");
        StartAndTap();
        RunUntil(() => UserSelf.GetInstance().nameFirst != null && Application.loadedLevelName == "0106 Downloading Screen");
    }

    protected static void RunUntil(Func<bool> done, int maxFrames = 5000) {
        Assert.True(EngineHost.RunUntil(done, maxFrames), "not done within " + maxFrames + " frames");
    }

    private void OnLevelLoaded(string scene) {
        Scenes.Build(scene, new TextAsset(PublicKey));
    }

    private static string Pem(object key) {
        StringWriter text = new StringWriter();
        PemWriter writer = new PemWriter(text);
        writer.WriteObject(key);
        writer.Writer.Flush();
        return text.ToString();
    }

    public void Dispose() {
        EngineHost.LevelLoaded -= OnLevelLoaded;
        ResetGame();
        try {
            Directory.Delete(folder, true);
        } catch (IOException) {
        }
    }
}
