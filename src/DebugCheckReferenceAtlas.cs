/*
 * Checks the keyboard each frame and prints reports to the log. Key 1 lists every UISprite
 * returned by Resources.FindObjectsOfTypeAll, which also returns inactive objects and assets,
 * paired with its atlas name. Key 2 lists each active UILocalize in the loaded scenes with its
 * key. Each report is built into one string and logged once.
 */
using System;
using UnityEngine;

public class DebugCheckReferenceAtlas : MonoBehaviour {
    // Use this for initialization
    void Start ()
    {

    }
    
    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Alpha1)) {

            String __ToPrint = string.Empty;

            foreach (UISprite __sprite in Resources.FindObjectsOfTypeAll<UISprite>()) {
                if (__sprite == null) {
                    Debug.Log("Null Sprite : " + __sprite.name, __sprite);
                    __ToPrint += "Null Sprite : " + __sprite.name + "\n";
                    continue;
                }
                if (__sprite.atlas == null) {
                    Debug.Log("Null Atlas : " + __sprite.name, __sprite);
                    __ToPrint += "Null Atlas : " + __sprite.name + "\n";
                    continue;
                }
                // A sprite is listed only when its atlas has no replacement. Null sprites and
                // sprites with a null atlas are reported above and skipped.
                if (__sprite.atlas.replacement == null) {
                    __ToPrint += __sprite.name + " : " + __sprite.atlas.name + "\n";
                }
            }

            Debug.Log(__ToPrint);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            String __ToPrint = string.Empty;

            foreach (UILocalize __label in FindObjectsOfType<UILocalize>()) {
                if (__label == null) {
                    Debug.Log("Null Object : " + __label.name, __label);
                    __ToPrint += "Null Object : " + __label.name + "\n";
                    continue;
                }

                __ToPrint += __label.name + " : " + __label.key + "\n";
            }

            Debug.Log(__ToPrint);
        }
    }
}
