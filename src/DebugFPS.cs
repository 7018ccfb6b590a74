using System;
using UnityEngine;

public class DebugFPS : MonoBehaviour {
    double fpsUpdate;
    double fpsFUpdate;

    // Use this for initialization
    void Start () {
	#if NOT_DEBUG
		Destroy(gameObject);
	#endif
    }
    
    // Update is called once per frame
    void Update () {
        fpsUpdate = Math.Round(1f / Time.deltaTime, 2);
        updateText();
    }

    void FixedUpdate() {
        fpsFUpdate = Math.Round(1f / Time.deltaTime, 2);
        updateText();
    }
 
    void updateText() {
        GetComponent<UILabel>().text = string.Format("FPS Update | {0}\nFPS FUpdate | {1}", fpsUpdate, fpsFUpdate);
    }
}
