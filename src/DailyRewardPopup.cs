/*
 * Runs a roulette-style daily reward popup. show builds one slot per login reward by cloning the
 * first slot into a grid. The first action starts a cycle in which Update moves a highlight to a
 * random unclaimed slot every RANDOM_TIME seconds, and the second action stops it on the final
 * slot. confirm then switches to the result view, and hide runs the caller's callback before
 * closing. show must run first, because it fills the index lists and the reward data that the
 * other methods read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyRewardPopup : MonoBehaviour
{
    /// <summary>
    /// Seconds between highlight jumps while cycling.
    /// </summary>
    private const float RANDOM_TIME = 0.1f;

    public GameObject popupCycle;
    public GameObject popupConfirm;
    public Transform contentContainer;
    /// <summary>
    /// Element 0 serves as the template slot, and show appends each clone after it. randomHighlight
    /// and setHighlight index this list by slot number.
    /// </summary>
    public List<DailyRewardContent> contentList;
    public GameObject highlight;
    public UILabel actionLabel;
    public UIButton actionButton;
    public UIPlayTween animHighlight;
    public Transform resultContainer;
    public UILabel valueLabel;

    private EventDelegate.Callback onHide;
    private List<int> claimedIdxs;
    /// <summary>
    /// Slot indices the cycling highlight may land on.
    /// </summary>
    private List<int> unclaimedIdxs;

    private bool startCycle;
    private float nextRandom;

    private int finalIdx;
    private BaseReward finalReward;

    private BaseSystemLoginRewards loginRewards;

    void Update ()
    {
        if (startCycle)
        {
            // Counts down by frame time, so the jump rate does not depend on frame rate. The timer
            // is reset to RANDOM_TIME instead of carrying over the overshoot.
            nextRandom -= Time.deltaTime;
            if (nextRandom < 0)
            {
                randomHighlight ();
                nextRandom = RANDOM_TIME;
            }
        }
    }

    public void show (EventDelegate.Callback callback)
    {
        loginRewards = SystemLoginRewards.GetInstance ().getSystemLoginRewards ();
        onHide = callback;
        finalIdx = 0;
        finalReward = null;

        claimedIdxs = new List<int> ();
        unclaimedIdxs = new List<int> ();

        DailyRewardContent rewardContent;
        bool isClaimed;
        for (int i = 0; i < loginRewards.slotRewards.Count; i++)
        {
            rewardContent = null;
            if (i == 0)
            {
                rewardContent = contentList [0];
            } else
            {
                // Lays slots out in seven columns 105 units apart from x = -315, and in rows 113
                // units apart from y = 142. For example, slot 9 lands in column 2, row 1, at
                // (-105, 29).
                rewardContent = UtilGeneral.ShowPrefab (contentList [0].gameObject, contentContainer, new Vector3 (-315 + 105 * (i % 7), 142 - 113 * (i / 7), 0)).GetComponent<DailyRewardContent> ();
                contentList.Add (rewardContent);
            }

            // claimedIdxs is set to an empty list just above, so no slot counts as claimed here.
            isClaimed = claimedIdxs.Contains (i);

            rewardContent.setReward (loginRewards.slotRewards [i], isClaimed);
            if (!isClaimed)
            {
                unclaimedIdxs.Add (i);
            }
        }

        actionLabel.text = Localization.Get ("0000 Daily - Start");
        startCycle = false;
    }

    public void action ()
    {
        // Second press: snaps the highlight onto the final slot, stops the cycle and disables the
        // button before the highlight animation plays.
        if (startCycle)
        {
            setHighlight ();
            startCycle = false;
            actionButton.isEnabled = false;
            animHighlight.Play (true);
        } else
        {
            // First press: places the highlight at once instead of waiting a full interval, then
            // starts the countdown that Update runs.
            highlight.SetActive (true);
            randomHighlight ();
            nextRandom = RANDOM_TIME;
            actionLabel.text = Localization.Get ("0000 Daily - Stop");
            startCycle = true;
        }
    }

    public void confirm ()
    {
        popupCycle.SetActive (false);
        popupConfirm.SetActive (true);

        int value;
        // finalReward goes to the shared reward helper together with resultContainer, and the
        // amount it hands back through value is shown on the label.
        UtilReward.SetSingleReward (finalReward, resultContainer, out value);
        valueLabel.text = UtilTextFormat.FormatNumber (value);
    }

    public void hide ()
    {
        if (onHide != null)
        {
            onHide ();
        }

        gameObject.GetComponent<PopupDestroy> ().Hide ();
    }

    private void randomHighlight ()
    {
        // An integer Range excludes its upper bound, so any non-empty list yields a valid
        // position. With no unclaimed slots, the lookup below fails.
        int unclaimedIdx = UnityEngine.Random.Range (0, unclaimedIdxs.Count);
        int idx = unclaimedIdxs [unclaimedIdx];
        highlight.transform.localPosition = contentList [idx].transform.localPosition;
    }

    private void setHighlight ()
    {
        highlight.transform.localPosition = contentList [finalIdx].transform.localPosition;
    }
}
