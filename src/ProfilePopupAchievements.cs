/*
 * Achievement tab panel. On each enable it destroys every child of its content container and
 * resets the scroll view and scrollbars; nothing is added back here.
 */
using UnityEngine;
//----------------------------------------------------------------
//----------------------------------------------------------------
public class ProfilePopupAchievements : MonoBehaviour {
    
    public ProfilePopup     popup;

    public UIScrollView     contentScrollView;
    public Transform        contentContainer;

    //----------------------------------------------------------------
    void OnEnable() {
        refresh();
    }
    
    //----------------------------------------------------------------
    public void refresh() {
        contentScrollView.ResetPosition();

        // Object.Destroy takes effect at the end of the frame, so the children are still there
        // while the loop walks them from last to first.
        for (int i=contentContainer.childCount-1;i>=0;i--) {
            GameObject.Destroy(contentContainer.GetChild(i).gameObject);
        }
        // Reset again after clearing so the view and scrollbars match the emptied content.
        contentScrollView.ResetPosition();
        contentScrollView.UpdateScrollbars(true);

    }
    
}
