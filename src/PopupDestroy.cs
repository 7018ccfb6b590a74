using UnityEngine;

public class PopupDestroy : MonoBehaviour {
    public GameObject popup;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Destroys the given popup root when set, otherwise this object; it is deactivated first so it
    /// is hidden at once, as Destroy waits until the end of the frame.
    /// </summary>
    public void Hide() {
        if (popup == null) {
            gameObject.SetActive(false);
            Destroy(gameObject);
        } else {
            popup.SetActive(false);
            Destroy(popup);
        }
    }
}
