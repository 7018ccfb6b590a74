/*
 * Shows a single reward under a title, and when OK is pressed it runs the given callback and then
 * destroys itself.
 */
using UnityEngine;

public class PopUpRewardSingle : MonoBehaviour {
    public BasePopUpRewardSingle popupRewards;
    public UILabel titleLabel;
    public UIButton btnOk;

    private EventDelegate.Callback onFinished;

    public void initialize(BaseReward rewards, EventDelegate.Callback _onFinished) {
        this.initialize(rewards, _onFinished, string.Empty);
    }

    public void initialize(BaseReward rewards, EventDelegate.Callback _onFinished, string title) {
        // A null or empty title falls back to the localized default title.
        if (string.IsNullOrEmpty(title)) {
            titleLabel.text = Localization.Get("0000 Daily - Title");
        } else {
            titleLabel.text = title;
        }
        
        onFinished = _onFinished;
        // Set replaces any earlier OK handlers, so initializing again does not stack calls.
        EventDelegate.Set(btnOk.onClick, close);
        popupRewards.setReward(rewards);
    }

    public void close() {
        if (onFinished != null) {
            onFinished();
        }
        GameObject.Destroy(this.gameObject);
    }
}
