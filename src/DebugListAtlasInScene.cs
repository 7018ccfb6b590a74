/*
 * Pressing 1 logs the name and atlas name of each active UISprite in the loaded scenes, skipping
 * sprites without an atlas.
 */
using UnityEngine;

public class DebugListAtlasInScene : MonoBehaviour {
    void Start() {
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            foreach (UISprite __sprite in FindObjectsOfType<UISprite>()) {
                if (__sprite != null && __sprite.atlas != null) {
                    Debug.Log(__sprite.name + " : " + __sprite.atlas.name);
                }
            }
        }
    }
}
