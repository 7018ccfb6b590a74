/*
 * Keeps one persistent transition object across scene loads. The first instance registers itself
 * and survives loading, any later one destroys itself, and the survivor starts inactive. Its
 * methods play the start or end clip and launch SceneManager's scene-switch coroutine.
 */
using UnityEngine;


public class GeneralTransition : MonoBehaviour {
    
    private static GeneralTransition Instance;
    
    public Animation anim;
    public UIPlayAnimation control;
    public UIPlaySound soundControl;
    public AudioClip audioStart;
    public AudioClip audioEnd;
    
    public static GeneralTransition GetInstance() {
        return Instance;
    }
	
	// Use this for initialization
	void Awake () {
        if (Instance != null) {
            Destroy(gameObject);
            return;
        }
        
        DontDestroyOnLoad(gameObject);
        Instance = this;
        
        gameObject.SetActive(false);
	}
	
    public void playSoundStart () {
        soundControl.audioClip = audioStart;
        soundControl.Play();
    }
    
    public void playSoundEnd () {
        soundControl.audioClip = audioEnd;
        soundControl.Play();
    }
    
    
    /// <summary>
    /// The coroutine runs on this object, so the object must be active when this is called.
    /// </summary>
    public void startLoadLevelAsync () {
        //start switch scene coroutine
        StartCoroutine(SceneManager.GetInstance().gotoActualScene());
    }
}
