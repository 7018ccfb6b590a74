/*
 * Runs startup as a coroutine that yields a frame between steps, then always moves on to the
 * loading scene. On a relogin it destroys the utility instance and skips the one-time setup: disk
 * assets, analytics, Facebook, the certificate check and localization. Every run resets the
 * utility instance, collects garbage and tracks the splash funnel step.
 */
using UnityEngine;
using System.Net;
using System.Net.Security;
using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	public static bool FlagRelogin = false;				// ignore initialization when true

	/*
	 * monobehaviour lifecycle
	 */
	private void Start() {
		StartCoroutine(initialize());
	}



	/*
	 * initialization
	 */
	private IEnumerator initialize() {
		if (FlagRelogin) {
			// clear state on relogin
			UtilGeneral.DestroyInstance();
			yield return null;
		} else {
			DiskAssetsManager.Initialize();
		}

		UtilGeneral.ResetInstance();
		GC.Collect();
		yield return null;

		if (!FlagRelogin) {
			UtilAnalytics.InitializeAnalytics();
			yield return null;
			UtilAnalytics.InitializeAttribution();
			yield return null;

			FacebookController.Instance.init(FB.ActivateApp);
			yield return null;

			/*
			 * Only accept server certificates that pass standard validation.
			 */
			ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
			yield return null;

			// Each localization file is loaded in its own frame.
			foreach (string file in ConfigBuild.InternalLocalizationFiles) {
				Localization.LoadCSV(Resources.Load<TextAsset>(file), true);
				yield return null;
			}
			Localization.language = "English";
			yield return null;
		}

		UtilAnalytics.TrackFunnelActionIntro("Splash");
		// Cleared so that the next start of this screen does the full setup unless the flag is set
		// again.
		FlagRelogin = false;
		yield return null;

		/*
		 * exit this screen regardless of the initialization
		 */
		SceneManager.GetInstance().gotoScene("0103 Loading Screen", false);
	}
}
