// Stand-in for the Unity engine's legacy Animation component and its clips, and for audio: the clip
// asked to play is recorded as playing (by name) and nothing moves or sounds.
using System.Collections.Generic;

namespace UnityEngine {

public enum WrapMode { Once = 1, Loop = 2 }

public class AnimationClip : Object {
    public WrapMode wrapMode;
}

public class AnimationState {
    public float time;
    public float length;
    public float speed = 1f;
}

public class Animation : Behaviour {
    private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
    private string firstClip;
    private string playing;

    /// <summary>The state of the clip of that name, or null where it has none.</summary>
    public AnimationState this[string name] {
        get { return states.TryGetValue(name, out AnimationState state) ? state : null; }
    }

    public void AddClip(AnimationClip clip, string newName) {
        states[newName] = new AnimationState();
        if (firstClip == null) firstClip = newName;
    }

    /// <summary>Plays the first clip added; false where there is none.</summary>
    public bool Play() {
        return firstClip != null && Play(firstClip);
    }

    public bool Play(string animation) {
        if (!states.TryGetValue(animation, out AnimationState state)) states[animation] = state = new AnimationState();
        state.time = 0f;
        playing = animation;
        return true;
    }

    public void CrossFade(string animation, float fadeLength) {
        Play(animation);
    }

    public void Stop() {
        playing = null;
    }

    public bool IsPlaying(string name) {
        return playing == name;
    }
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;

    public bool isPlaying { get; private set; }

    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
}

}
