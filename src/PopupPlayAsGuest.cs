/*
 * One-button notice. activate stores a callback and binds the confirm button, which runs the
 * callback and then destroys the popup.
 */
using UnityEngine;

public class PopupPlayAsGuest : MonoBehaviour {
    public UIButton cofirmButton;
    private EventDelegate.Callback onFinish;

    public void activate(EventDelegate.Callback _onFinish) {
        onFinish = _onFinish;        
        EventDelegate.Set(cofirmButton.onClick, onConfirmClick);
    }

    private void onConfirmClick() {
        if (onFinish != null) {
            onFinish();
        }
        Destroy(gameObject);
    }
}
