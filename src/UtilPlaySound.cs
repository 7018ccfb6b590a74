/*
 * Plays the assigned clip through NGUITools at the set volume and pitch. It plays when the enabled
 * component is switched on with the OnEnable trigger, or whenever Play is called.
 */
using UnityEngine;

public class UtilPlaySound : MonoBehaviour {
    public AudioClip audioClip;
    [Range(0f, 1f)] public float volume = 1f;
    [Range(0f, 2f)] public float pitch = 1f;

    public enum Trigger {
        OnEnable,
    }

    public Trigger trigger = Trigger.OnEnable;

    void OnEnable () { if (base.enabled && trigger == Trigger.OnEnable) Play(); }
    
    /**
     * Plays a clip every time.
     */
    public void Play () {
        NGUITools.PlaySound(audioClip, volume, pitch);
    }
}
