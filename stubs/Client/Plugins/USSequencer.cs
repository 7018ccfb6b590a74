// Stand-in for the uSequencer cutscene player: a sequence plays for its Duration over the frames and reports when it ends.
using UnityEngine;

namespace WellFired {
    public class USSequencer : MonoBehaviour {
        public delegate void PlaybackDelegate(USSequencer sequencer);

        public PlaybackDelegate PlaybackFinished;

        /// <summary>Length of the sequence in seconds, as the scene sets it.</summary>
        public float Duration;

        public float PlaybackRate = 1f;

        private float runningTime;

        public bool IsPlaying { get; private set; }

        public void Play() {
            IsPlaying = true;
        }

        public void Pause() {
            IsPlaying = false;
        }

        public void Stop() {
            IsPlaying = false;
            runningTime = 0f;
        }

        public void SetPlaybackTime(float time) {
            runningTime = time;
        }

        private void Update() {
            if (!IsPlaying) return;
            runningTime = Mathf.Max(0f, runningTime + Time.deltaTime * PlaybackRate);
            if (runningTime < Duration) return;
            runningTime = Duration;
            IsPlaying = false;
            if (PlaybackFinished != null) PlaybackFinished(this);
        }
    }
}
