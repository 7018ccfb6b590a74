/*
 * Downloads a disk assets archive, extracts it, then moves to the next scene. Start compares the
 * local and remote versions and goes straight to the end if the local one is current. Otherwise,
 * it picks the full archive when nothing is installed and the version patch when something is,
 * falling back to the full archive if a size check finds no patch. The IPv6 route uses WWW with
 * percent progress and falls back to the IPv4 RemoteFile route on error; the IPv4 route polls the
 * file size on disk. Extraction runs on a separate thread while a coroutine polls its complete
 * flag, then an error or success popup appears, and confirming success loads the next scene. A
 * tips tween cycles images and random tips meanwhile.
 */
using UnityEngine;
using System.Collections;

public class DiskAssetsDownloadScreen : MonoBehaviour {

    // Private Constants
    private const float TIME_DELAY = 15.0f;

    /// <summary>
    /// The scene loaded after the download; it is cleared by Reset once the switch has been
    /// requested.
    /// </summary>
    public static string NextScene;

    // Public Attributes
    public string[] textureNames;
    public UITextureSwitcher textureTips;
    public UISprite loadingBar;
    public UILabel labelInfo;
    public UILabel labelTips;

    // Private Attributes
    private int numTips;
    private int currTextureIdx;
    private bool isTweenReverse;
    private UITweener tweener;
    private bool isFullZip;
    private string filename;
    private string filepath;
    /// <summary>
    /// Measured in thousands of bytes; it stays 0 on the IPv6 route.
    /// </summary>
    private long targetSize;
    private ExtendedZipExtract zipExtract;
    private WWW ipv6_conn;

    // Reset State
    public static void Reset() {
        NextScene = string.Empty;
    }

    // Use this for initialization
    void Start() {

        // Keeps the device from sleeping during the download.
        UtilGeneral.SetEnableSleep(false);

        UtilAnalytics.TrackFunnelActionIntro("Downloading");

        numTips = SystemConfig.GetInstance().config.numDownloadTips;
        currTextureIdx = 0;
        tweener = textureTips.GetComponent<UITweener>();
        
        loadingBar.fillAmount = 0;
        labelInfo.text = string.Empty;
        labelTips.text = string.Empty;

        StartCoroutine(delayPlayTipsTween());

        BaseConfigStartup configStartup = SystemConfig.GetInstance().configStartup;
        string platform = UtilTextFormat.GetPlatformString();
        string remoteUrl = UtilUrlGetter.GetAssetsUrl() + platform + "/";

        int localVersion = DiskAssetsManager.GetDiskAssetsVersion();
        int remoteVersion = configStartup.diskAssets[platform].version;
        string remoteFullFilename = "full_" + remoteVersion + ".zip";
        // For example, local 3 and remote 5 give "patch_3_5.zip", while the full name is
        // "full_5.zip".
        string remotePatchFilename = "patch_" + localVersion + "_" + remoteVersion + ".zip";

        // If no need to do download
        if (localVersion >= remoteVersion) {
            triggerEndScene();
            return;
        }

        // Determine link to full or diff patch
        if (localVersion <= 0) {
            isFullZip = true;
            filename = remoteFullFilename;
        } else {
            filename = remotePatchFilename;
        }

        // Check if the file exist (for non-ipv6 downloader)
        if (!UtilUrlGetter.UseTargetIPv6) {
            Debug.Log("Get File Size [" + (remoteUrl + filename) + "]");
            // A size of 0 or below means the file is missing on the server, so the code falls back
            // to the full archive; for example, a missing patch_3_5.zip becomes full_5.zip with
            // isFullZip true.
            if (RemoteFile.GetRemoteFileSize(remoteUrl + filename) <= 0) {
                isFullZip = true;
                filename = remoteFullFilename;
            } else {
                isFullZip = (localVersion <= 0);
            }
        } else {
            isFullZip = (localVersion <= 0);
        }

        // The archive is saved under the persistent data path using the chosen file name.
        filepath = Application.persistentDataPath + "/" + filename;

        if(UtilUrlGetter.UseTargetIPv6) {
            targetSize = 0;
            Debug.Log("filename " + filename);
            StartCoroutine(ipv6_download(remoteUrl + filename));
        }
        else {
            Debug.Log("Downloading [" + (remoteUrl + filename) + "]");
            ipv4DownloadProcedure(remoteUrl + filename);
        }
    }

    private void ipv4DownloadProcedure(string remoteUrl) {
        
        // Integer division by 1000 means a file under 1000 bytes yields 0 and is reported as not
        // found, with no download started.
        targetSize = RemoteFile.GetRemoteFileSize(remoteUrl) / 1000;
        if (targetSize <= 0) {
            labelInfo.text = Localization.Get("0106 Downloading - File Not Found");
        } else {
            StartCoroutine(download(remoteUrl));
        }
    }

    /// <summary>
    /// Delay play the tween until all transition stop
    /// </summary>
    /// <returns></returns>
    private IEnumerator delayPlayTipsTween() {
        // Waits until the scene transition object becomes inactive, then one more frame before
        // starting the tips.
        GameObject transition = GameObject.FindObjectOfType<GeneralTransition>().gameObject;
        // Waiting for the transition to finish
        while(transition.activeSelf) yield return null;
        yield return null;
        // When finished playing animation, play tween
        while (!transition.activeSelf) {
            isTweenReverse = true;
            labelTips.text = string.Empty;
            tweener.PlayReverse();
            yield return new WaitForSeconds(TIME_DELAY);
        }
    }

    // Callback from Tween Component
    public void onTweenFinish() {
        // A finished reverse tween loads the next texture and plays forward; a finished forward
        // tween shows a random tip, where Random.Range excludes its upper bound, so numTips 5
        // picks tips 1 to 4.
        if (isTweenReverse) {
            isTweenReverse = false;
            textureTips.loadTexture(textureNames[currTextureIdx++]);
            tweener.PlayForward();
            // The index wraps after it is used; with 3 textures, it runs 0, 1, 2 and then returns
            // to 0.
            if(currTextureIdx >= textureNames.Length) currTextureIdx = 0;
        } else {
            labelTips.text = Localization.Get("0106 Downloading - Tips " + Random.Range(1, numTips));
        }
    }

    private IEnumerator download(string remoteUrl) {
        RemoteFile rf = new RemoteFile(remoteUrl, filepath);
        // The progress poller runs alongside the download and is stopped once Download finishes.
        Coroutine infoRoutine = StartCoroutine(updateDownloadProgressInfo());
        yield return StartCoroutine(rf.Download());
        StopCoroutine(infoRoutine);

        // On a download error, a relogin popup appears and no extraction starts.
        if (rf.mHadError) {
            MainLoader.ShowReloginPopup(Localization.Get("0000 Error - Title"),
                                        Localization.Get("0000 Error - Loader Retry"));
        } else {
            loadingBar.fillAmount = 1;
            labelInfo.text = Localization.Get("0106 Downloading - Extract");
            zipExtract = new ExtendedZipExtract(filepath, isFullZip);
            // Extraction runs on a background thread so the main thread keeps updating the UI,
            // which reads its complete flag and percentage.
            System.Threading.Thread myThread = new System.Threading.Thread(zipExtract.extractContents);
            myThread.Start();
            StartCoroutine(updateExtractProgressInfo());
        }
    }

    private IEnumerator updateDownloadProgressInfo() {
        while (true) {
            yield return new WaitForSeconds(2.0f);
            // Every 2 seconds, the size on disk is compared with the target; for example,
            // 2,500,000 bytes against a target of 10,000 gives 2500/10000, a fill of 0.25.
            long loadedSize = RemoteFile.GetLocalFileSize(filepath) / 1000;
            loadingBar.fillAmount = (float)loadedSize / (float)targetSize;
            labelInfo.text = string.Format(Localization.Get("0106 Downloading - Size"),
                UtilTextFormat.FormatNumber(loadedSize), UtilTextFormat.FormatNumber(targetSize));
        }
    }

    private IEnumerator ipv6_download(string remoteUrl) {
        Debug.LogWarning("ipv6_download");
        ipv6_conn = new WWW(remoteUrl);
        Coroutine infoRoutine = StartCoroutine(ipv6_updateDownloadProgressInfo());
        yield return ipv6_conn;
        StopCoroutine(infoRoutine);

        // On a WWW error, the same URL is retried through the IPv4 procedure, which queries the
        // size and downloads with RemoteFile.
        if(!string.IsNullOrEmpty(ipv6_conn.error)) {
            ipv6_conn.Dispose();
            ipv4DownloadProcedure(remoteUrl);
        }
        else {
            // Delete Existing File
            if(System.IO.File.Exists(filepath)) System.IO.File.Delete(filepath);
            yield return null;
            yield return null;

            using (System.IO.FileStream fs = System.IO.File.Open(filepath, System.IO.FileMode.Create)) {
                fs.Write(ipv6_conn.bytes, 0, ipv6_conn.bytes.Length);
            }
            yield return null;
            yield return null;

            ipv6_conn.Dispose();
            yield return null;
        
            loadingBar.fillAmount = 1;
            labelInfo.text = Localization.Get("0106 Downloading - Extract");
            zipExtract = new ExtendedZipExtract(filepath, isFullZip);
            System.Threading.Thread myThread = new System.Threading.Thread(zipExtract.extractContents);
            myThread.Start();
            StartCoroutine(updateExtractProgressInfo());
        }
    }
    private IEnumerator ipv6_updateDownloadProgressInfo() {
        while (true) {
            yield return new WaitForSeconds(2.0f);
            if(ipv6_conn != null) {
                // progress runs from 0 to 1; for example, 0.437 displays as "43%".
                float loading = ipv6_conn.progress;
                loadingBar.fillAmount = loading;
                labelInfo.text = (int)(loading * 100f) + "%";
            }
        }
    }
    

    private IEnumerator updateExtractProgressInfo() {
        // The label updates once per second until the worker thread sets complete.
        while (!zipExtract.complete) {
            yield return new WaitForSeconds(1.0f);
            labelInfo.text = Localization.Get("0106 Downloading - Extract") + " (" + zipExtract.getExtractPercent() + "%)";
        }
        // onExtractComplete reads zipExtract.hasError, so it must run before the field is cleared.
        onExtractComplete();
        zipExtract = null;
    }

    private void onExtractComplete() {
        if (zipExtract.hasError) {
            MainLoader.ShowReloginPopup(Localization.Get("0000 Error - Title"), Localization.Get("0000 Error - Disk Full"));
        } else {
            MainLoader.ShowSystemPopup(Localization.Get("0000 Confirmation - Title Success"),
                                       Localization.Get("0106 Downloading - Complete"),
                                       Localization.Get("0000 Confirmation - OK"),
                                       new EventDelegate.Callback(triggerEndScene));
        }
    }

    private void triggerEndScene() {
        // Stops the tips loop and any progress pollers before the final loading begins.
        StopAllCoroutines();
        StartCoroutine(endSceneProcess());
    }

    private IEnumerator endSceneProcess() {
        // External textures and then localization are loaded before switching to NextScene, and
        // Reset clears it afterwards.
        yield return StartCoroutine(ExternalAtlasManager.GetInstance().loadExternalTextures());
        yield return StartCoroutine(DiskAssetsManager.LoadResourceLocalization());
        SceneManager.GetInstance().gotoScene(NextScene, false);
        Reset();
    }
}
