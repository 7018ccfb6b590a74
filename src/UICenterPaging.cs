using UnityEngine;

/// <summary>
/// This script should be attached to each panel that's meant to be draggable.
/// It requires a UIScrollView to work with.
/// </summary>

public class UICenterPaging : MonoBehaviour
{
	/// <summary>
	/// Invoked after every drag-finished recenter, in addition to onFinished.
	/// </summary>
	public delegate void Callback();

	UICenterPaging.Callback callback;

    /// <summary>
    /// Reference to the scroll view that will be dragged by the script.
    /// </summary>

    UIScrollView mDrag;

    /// <summary>
    /// Object which is deemed to be centered after the drag operation.
    /// </summary>

    GameObject mCenteredObject;

    /// <summary>
    /// Spring strength used by the spring center effect.
    /// </summary>

    public float springStrength = 8f;

    /// <summary>
    /// Horizontal drag distance, in touch delta units, that steps one page past the nearest child.
    /// Zero disables stepping, and OnValidate keeps the value non-negative.
    /// </summary>
    public float nextPageThreshold;

    /// <summary>
    /// Callback to be triggered when the centering operation completes.
    /// </summary>

    public SpringPanel.OnFinished onFinished;

    public void setCallback( UICenterPaging.Callback call )
    {
    	callback = call;
    }

    /// <summary>
    /// Callback triggered by the drag scroll view when the drag stops.
    /// </summary>
    void OnDragFinished () { if (enabled) { Recenter(); if( callback!=null ) callback(); } }

    /// <summary>
    /// Object which is currently centered (null if none).
    /// </summary>

    public GameObject centeredObject { get { return mCenteredObject; } }


    /// <summary>
    /// Recentering on enable also finds the scroll view and hooks the drag-finished events.
    /// </summary>
    void OnEnable () { Recenter(); }
    void OnValidate () { nextPageThreshold = Mathf.Abs(nextPageThreshold); }

    /// <summary>
    /// Recenter the draggable list on the center-most child.
    /// </summary>

    public void Recenter ()
    {
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);

            if (mDrag == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) +
                    " on a parent object in order to work", this);
                enabled = false;
                return;
            }
            else
            {
                // Assignment replaces any handler already set on the scroll view and scroll bars.
                mDrag.onDragFinished = OnDragFinished;

                if (mDrag.horizontalScrollBar != null)
                {
                    mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
                }

                if (mDrag.verticalScrollBar != null)
                {
                    mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
                }
            }
        }

        if (mDrag.panel == null) 
            return;

        // Calculate the panel's center in world coordinates
        Vector3[] corners = mDrag.panel.worldCorners;
        // Corners 0 and 2 are opposite corners, so their midpoint is the panel center.
        Vector3 panelCenter = 0.5f * (corners[2] + corners[0]);


		// Offset this value by the momentum
		Vector3 ofs = -mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		// Momentum is read for the offset above before it is cleared, so the view stops drifting
		// against the spring.
		mDrag.currentMomentum = Vector3.zero;
        // The picking point sits opposite the momentum, shifted by a tenth of momentumAmount.
        Vector3 pickingVector = panelCenter + ofs;


		// Determine the child closest to the panel's center
		float min = float.MaxValue;
		Transform closest = null;
		Transform myTrans = transform;
		
		int closestIdx = 0;
		for (int i = 0, imax = myTrans.childCount; i<imax; ++i)
		{
		    Transform t = myTrans.GetChild(i);
		    float sqrDist = Vector3.SqrMagnitude(t.position - pickingVector);
		    // Strict comparison means that on a tie the earlier child wins.
		    if (sqrDist < min)
		    {
		        min = sqrDist;
		        closest = t;
                closestIdx = i;
			}
		}
		
		// if this is not next page, switch to next or prev page.
		if (nextPageThreshold > 0f &&
			UICamera.currentTouch != null &&
            mCenteredObject != null &&
            mCenteredObject.transform==myTrans.GetChild(closestIdx)
			)
		{
			// Stepping applies only when the nearest child is still the one already centered. Only
			// the x axis counts: a positive delta goes to the previous child and a negative one to
			// the next, clamped at both ends. With threshold 50 and child 3 centered, a delta of
			// 80 selects child 2.
			Vector2 totalDelta = UICamera.currentTouch.totalDelta;
			
			if (totalDelta.x > nextPageThreshold)
            {
                if (closestIdx > 0)
                {
                    closest = myTrans.GetChild(closestIdx-1);
                }
            }
            else if (totalDelta.x < (-nextPageThreshold))
            {
                if (closestIdx < myTrans.childCount-1)
                {
                    closest = myTrans.GetChild(closestIdx+1);
                }
            }
		}

		

		// Center it
        CenterOn(closest, panelCenter);
    }

    /// <summary>
    /// Center the panel on the specified target.
    /// </summary>

    void CenterOn(Transform target, Vector3 panelCenter)
    {
        // A null target, or no scroll view yet, clears the centered object and nothing moves.
        if (target != null && mDrag != null && mDrag.panel != null)
        {
            Transform panelTrans = mDrag.panel.cachedTransform;

            mCenteredObject = target.gameObject;

            // Figure out the difference between the chosen child and the panel's center in local coordinates
            Vector3 cp = panelTrans.InverseTransformPoint(target.position);
            Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
            // Offset in panel-local space; subtracting it from the panel position brings the
            // target to the center.
            Vector3 localOffset = cp - cc;

            // Make sure we don't move the scroll view vertically or horizontally if it's not meant to be
            if (!mDrag.canMoveHorizontally) localOffset.x = 0f;
            if (!mDrag.canMoveVertically) localOffset.y = 0f;
            // Depth is never changed by the spring.
            localOffset.z = 0f;

            // Spring the panel to this calculated position
            SpringPanel.Begin(mDrag.panel.cachedGameObject,
                panelTrans.localPosition - localOffset, springStrength)
                .onFinished = onFinished;
        }
        else mCenteredObject = null;
    }

    /// <summary>
    /// Center the panel on the specified target.
    /// </summary>

    public void CenterOn(Transform target)
    {
        // Does nothing until Recenter has found the scroll view.
        if (mDrag != null && mDrag.panel != null)
        {
            Vector3[] corners = mDrag.panel.worldCorners;
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
            CenterOn(target, panelCenter);
        }
    }
}
