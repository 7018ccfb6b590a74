using UnityEngine;

/// <summary>
/// Reusable confirmation whose buttons are bound in Start to the callbacks given through
/// setCallback.
/// </summary>
public class PopupConfirmation : MonoBehaviour {
    public delegate void FinishCallback();
    public delegate void AcceptCallback();

    public UIButton cancelButton;
    public UIButton acceptButton;
    private AcceptCallback onAccept;
    private FinishCallback onFinish;
 
    virtual public void Start() {
        EventDelegate.Set(cancelButton.onClick, onCancelCallback);
        EventDelegate.Set(acceptButton.onClick, onAcceptCallback);
    }

    private void onCancelCallback() {
        if (onFinish != null) {
            onFinish();
        }
    }

    /// <summary>
    /// Accept runs the accept callback and then the finish callback; cancel runs only the finish
    /// callback.
    /// </summary>
    private void onAcceptCallback() {
        if (onAccept != null) {
            onAccept();
        }

        if (onFinish != null) {
            onFinish();
        }
    }

    /// <summary>
    /// Either callback may be null, and a null callback is skipped.
    /// </summary>
    public void setCallback(AcceptCallback accept, FinishCallback finish) {
        onAccept = accept;
        onFinish = finish;
    }
}
