/*
 * Shows a set of rewards under a title, and when OK is pressed it runs the given callback and then
 * destroys itself.
 */
using UnityEngine;

public class PopupRewardGeneral : MonoBehaviour {
    public BasePopupRewards popupRewards;
    public UILabel titleLabel;
    public UIButton btnOk;

    public GameObject mascotObject;

    private EventDelegate.Callback onFinished;

    public void initialize(BaseReward rewards, EventDelegate.Callback _onFinished) {
        this.initialize(rewards, _onFinished, string.Empty);
    }

    public void initialize(BaseReward rewards, EventDelegate.Callback _onFinished, string title) {
        // A null or empty title uses the localized congratulations title.
        if (string.IsNullOrEmpty(title)) {
            titleLabel.text = Localization.Get("0000 Confirmation - Title Congrats");
        } else {
            titleLabel.text = title;
        }
        
        onFinished = _onFinished;
        EventDelegate.Set(btnOk.onClick, close);
        popupRewards.setReward(rewards);

        // The mascot is hidden when there are many bonus rewards: 5 rewards keep it visible, while
        // 6 hide it.
        int count = popupRewards.getBonusRewardsCount();
        mascotObject.SetActive(count <= 5);
    }

    public void close() {
        if (onFinished != null) {
            onFinished();
        }
        GameObject.Destroy(this.gameObject);
    }
}
