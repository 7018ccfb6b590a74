/*
 * Sets a sound effect AudioSource's volume from the user's SFX setting, optionally scaled by a
 * per-call factor.
 */
using UnityEngine;

public class MatchSceneSound : MonoBehaviour
{
    AudioSource source;
    float baseVolume;

    bool isInit = false;

    // Use this for initialization
    void Awake()
    {
        // The guard lets setVolume run initialisation before Unity's own Awake call without
        // reading the setting twice.
        if (!isInit)
        {
            source = GetComponent<AudioSource>();

            baseVolume = UserPersistence.GetInstance().soundSetting.getSfxVolume();
            source.volume = baseVolume;
            isInit = true;
        }
    }

    public void setVolume(float customVolume)
    {
        Awake();
        // The factor scales the stored setting instead of the current volume, so repeated calls do
        // not compound; 0.8 × 0.5 gives 0.4 each time.
        source.volume = baseVolume * customVolume;
    }
}
