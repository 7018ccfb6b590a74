/*
 * Overlay that shows a text label until Close destroys it.
 */
using UnityEngine;

public class PopUpLoadingOverlay : MonoBehaviour {
    public UILabel textLabel;

    public void show(string text) {
        textLabel.text = text;
    }

    public void Close() {
        GameObject.Destroy(this.gameObject);
    }
}
