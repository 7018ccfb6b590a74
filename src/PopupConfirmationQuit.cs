/*
 * Quits the application when its close handler is invoked.
 */
using UnityEngine;

public class PopupConfirmationQuit : MonoBehaviour {
    public void closeApplication() {
        Application.Quit();
        Debug.Log("Application Quit");
    }
}
