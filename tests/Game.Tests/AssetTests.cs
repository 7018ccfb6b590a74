// J02 disk asset download: the full package downloaded and installed, its texture and texts loaded.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AssetTests : GameTest {
    [Fact]
    public void DownloadInstallsThePackageThenLoadsItsTextureAndTextsAndGoesOn() {
        LogIn();
        // Nothing is installed yet at login, so the disk assets version starts at 0 and becomes 1
        // only once the package is installed.
        Assert.Equal(0, DiskAssetsManager.GetDiskAssetsVersion());
        // The atlas gets a material whose texture is checked after install: the 16 by 8 size
        // asserted at the end comes from the package's Atlas Home.png, which the atlas manager
        // below is told to load into this atlas.
        UIAtlas atlas = new GameObject("Atlas Home").AddComponent<UIAtlas>();
        atlas.spriteMaterial = new Material();
        new GameObject("External Atlases").AddComponent<ExternalAtlasManager>().externalAtlases = new List<ExternalAtlasManager.AtlasData> {
            new ExternalAtlasManager.AtlasData { atlas = atlas, texturePath = "Atlas Home.png" }
        };
        // The download screen is given the tips texture, loading bar and labels it drives; the bar
        // is asserted full once the download completes.
        DiskAssetsDownloadScreen screen = new GameObject("Downloading Screen").AddComponent<DiskAssetsDownloadScreen>();
        screen.textureTips = new GameObject("Tips").AddComponent<UITextureSwitcher>();
        screen.textureTips.gameObject.AddComponent<TweenColor>();
        screen.textureTips.gameObject.AddComponent<UITexture>();
        screen.loadingBar = new GameObject("Bar").AddComponent<UISprite>();
        screen.labelInfo = new GameObject("Info").AddComponent<UILabel>();
        screen.labelTips = new GameObject("Tips Label").AddComponent<UILabel>();

        // The system popup opening marks the end of the download; its text is the complete message
        // and the downloaded zip is already removed from persistent data.
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get("0106 Downloading - Complete"), Scenes.Loader.infoLabel.text);
        Assert.Equal(1f, screen.loadingBar.fillAmount);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "full_1.zip")));

        // Closing the popup lets the loader go on to the home screen, and only then are the new
        // version, texture and texts checked.
        UICamera.Click(Scenes.Loader.tweenClose.gameObject);
        RunUntil(() => Application.loadedLevelName == "0201 Home Screen");
        Assert.Equal(1, DiskAssetsManager.GetDiskAssetsVersion());
        Assert.Equal(16, atlas.spriteMaterial.mainTexture.width);
        Assert.Equal(8, atlas.spriteMaterial.mainTexture.height);
        // The key is now answered from the installed package's texts rather than from the login's.
        Assert.Equal("Download complete", Localization.Get("0106 Downloading - Complete"));
    }
}
