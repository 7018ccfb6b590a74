/*
 * Detects a rightward swipe that starts in the upper half of the screen and fires a callback once
 * the drag reaches 200 pixels. activateSwipeHandling shows the object, resets the effects and
 * stores the callback. NGUI then sends OnPress and OnDrag, which add up the drag and move a
 * particle and a fill sprite. On a release past the target, the callback runs and the object hides
 * itself; otherwise tracking and progress reset.
 */
using UnityEngine;

public class LotterySwipeHandler : MonoBehaviour {
    private const float TARGET_SWIPE_DISTANCE = 200; // in pixels

    #region Main Member Functions
    public void activateSwipeHandling(EventDelegate.Callback onFinish) {
        if (onFinish == null) {
            return;
        }

        gameObject.SetActive(true);

        swipeParticle.SetActive(false);
        spriteProgress.fillAmount = 0;

        // Screen y grows upward, so on a 1080-pixel-high screen the threshold is 540: a press at
        // y=600 is tracked, and one at y=300 is ignored.
        touchThreshold = 0.5f * Screen.height;

        onSwipeFinish = onFinish;
    }

    private void OnDrag(Vector2 delta) {
        if (!doTrackSwipe) {
            return;
        }

        totalSwipeDelta += delta;

        // display effect on swipe progress
        swipeParticle.transform.position = UICamera.currentCamera.ScreenToWorldPoint(touchStartPos + totalSwipeDelta);
        // Only the horizontal part counts here, so 100 pixels to the right gives 0.5 and 200 gives
        // 1.
        spriteProgress.fillAmount = totalSwipeDelta.x / TARGET_SWIPE_DISTANCE;
    }

    private void OnPress(bool pressed) {
        if (pressed) {
            // need to reset this everytime
            totalSwipeDelta = Vector2.zero;

            touchStartPos = UICamera.currentTouch.pos;
            doTrackSwipe = touchStartPos.y >= touchThreshold;
            if (doTrackSwipe) {
                swipeParticle.SetActive(true);
                swipeParticle.transform.position = UICamera.currentCamera.ScreenToWorldPoint(touchStartPos);
            }
        } else {
            swipeParticle.SetActive(false);
            if (doTrackSwipe && totalSwipeDelta.x >= TARGET_SWIPE_DISTANCE) {
                // activate callback
                onSwipeFinish();
                gameObject.SetActive(false);
            } else {
                doTrackSwipe = false;
                spriteProgress.fillAmount = 0;
            }
        }
    }
    #endregion Main Member Functions

    #region UI Vars
    public GameObject swipeParticle;
    public UISprite spriteProgress; // use this for effect
    #endregion UI Vars

    #region Data Vars
    [HideInInspector]
    public EventDelegate.Callback onSwipeFinish;

    private float touchThreshold;

    private bool doTrackSwipe = false;

    private Vector2 touchStartPos;
    private Vector2 totalSwipeDelta;
    #endregion Data Vars
}
