// The start: does the engine's part for the game's scripts. It loads the first scene, creates each
// scene's objects when it loads, taps once where the title asks and stops after a bounded number of
// frames. No key ships, so the loading screen's public key is empty.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program {
    private const int MAX_FRAMES = 600;

    public static void Main() {
        Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        EngineHost.LevelLoaded += delegate(string scene) {
            Console.WriteLine("[start] scene \"" + scene + "\" loaded");
            Scenes.Build(scene, new TextAsset(string.Empty));
        };

        Application.LoadLevel("0101 Splash Screen");
        bool tapped = false;
        for (int i = 0; i < MAX_FRAMES; i++) {
            EngineHost.RunFrame();
            if (!tapped && Scenes.TitleAsksForTap) {
                tapped = true;
                Console.WriteLine("[start] tap on \"" + Scenes.Loading.labelStart.text + "\"");
                UICamera.Click(Scenes.Loading.labelStart.gameObject);
            }
            Thread.Sleep(10);
        }

        Console.WriteLine("[start] stopped after " + MAX_FRAMES + " frames in scene \"" + Application.loadedLevelName + "\"");
        if (Scenes.Loader && Scenes.Loader.systemPopup.activeSelf) {
            Console.WriteLine("[start] system popup: " + Scenes.Loader.titleLabel.text + " | " + Scenes.Loader.infoLabel.text);
        }
    }
}
