/*
 * Plays one of two clips through NGUI. Each click alternates between them unless triggerOnly is
 * set, while playForward and playReverse set the direction explicitly.
 */
using UnityEngine;


public class PlaySoundToggle : MonoBehaviour
{
    public AudioClip forwardAudioClip;
    public AudioClip reverseAudioClip;
    public bool triggerOnly;

    private bool isForward = true;

    [Range(0f, 1f)]
    public float volume = 1f;
    [Range(0f, 2f)]
    public float pitch = 1f;


    void OnClick()
    {
        if (enabled && !triggerOnly)
        {
            // isForward starts true, so the first click plays the forward clip; after playForward,
            // the next click plays the reverse one.
            NGUITools.PlaySound((isForward == false) ? reverseAudioClip : forwardAudioClip, volume, pitch);
            isForward = !isForward;
        }
    }

    public void playForward()
    {
        NGUITools.PlaySound(forwardAudioClip, volume, pitch);
        isForward = true;
    }

    public void playReverse()
    {
        NGUITools.PlaySound(reverseAudioClip, volume, pitch);
        isForward = false;
    }
}
