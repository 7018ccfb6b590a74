/*
 * Plays the intro comic as a chain of sequencer clips, pausing at signals until the player clicks,
 * and moves to the next intro scene after the last clip or a skip. Start stops the background
 * music and begins the first clip. Each finished clip queues the next one after 0.1 s, and
 * endScene restores the music and reports whether the comic was skipped.
 */
using UnityEngine;
using WellFired;

public class IntroComicSignal : MonoBehaviour {
	
	public GameObject nextButton;
	public AudioSource[] audioSources;
	public USSequencer[] sequenceList;
	private USSequencer currSequence;
	private int currSeqIdx;

	private bool isPaused;
	private bool isSkipped;
	private bool hasBGMControl;

	void Start() {
		UtilAnalytics.TrackFunnelActionIntro("Comic");

		// Starts at -1 so the first playNextSequence increments it to 0. An empty list only logs
		// an error, and nothing plays.
		currSeqIdx = -1;
		if(sequenceList.Length == 0)
		{
			Debug.LogError("No Sequence Has Been Set");
			return;	
		}

		hasBGMControl = (BGMControl.GetInstance() != null);
		if (hasBGMControl) BGMControl.GetInstance().stopBgm();
		
		playNextSequence();

		UtilAnalytics.StartReadCutscene("INTRO_COMIC");
	}

	void Update() {
		if(isPaused && Input.GetMouseButton(0))
		{
			resumeSequence();	
		}
	}

	public void skipToEnd() {
		isSkipped = true;
		endScene();
	}

	public void endScene() {
        Debug.Log("================ END SCENE =================");

		UtilAnalytics.EndReadCutscene(isSkipped);
		if (hasBGMControl) BGMControl.GetInstance().startBgm();

		string nextScene = UtilTutorial.GetNextIntroScene();
		SceneManager.GetInstance().gotoScene(nextScene, false);
	}

	void OnSignal(){
		Debug.Log("OnSignal");
		
		isPaused = true;
		nextButton.SetActive(true);
		
		// Records which audio sources were playing before the sequence pauses, then starts those
		// sources again.
		int audioSourcesLen = audioSources.Length;
		bool[] playback = new bool[audioSourcesLen];
		for(int i = 0; i < audioSources.Length; i++)
		{
			playback[i] = audioSources[i].isPlaying;
		}
		
		currSequence.Pause();
		
		for(int i = 0; i < playback.Length; i++)
		{
			if(playback[i]) 
				audioSources[i].Play();
		}		
	}
	
	void playNextSequence() {
		currSeqIdx++;
		currSequence = sequenceList[currSeqIdx];		
		
		isPaused = false;
		nextButton.SetActive(false);
		
		currSequence.SetPlaybackTime(0.0f);
		currSequence.PlaybackFinished = onSequenceFinished;
		currSequence.Play();
	}
	
	public void resumeSequence() {
		isPaused = false;
		nextButton.SetActive(false);
		currSequence.Play();
	}
	
	void onSequenceFinished(USSequencer sequence) {
        Debug.Log("onSequenceFinished");
		if (currSeqIdx == sequenceList.Length - 1) {
			endScene();
		} else {
			Invoke("playNextSequence", 0.1f);
		}		
	}

	
}
