/*
 * Shows a card in a large detail view and holds a one-time finish callback. finish hides the
 * popup, runs the callback and then clears it, so a second call invokes nothing.
 */
using UnityEngine;

public class SkillCardPopupProgression : MonoBehaviour
{
    public SkillCardDetailLarge detail;

    private OnFinish onFinish;

    public delegate void OnFinish();

    public void show(BaseUserSelf.UserCard card, OnFinish callback)
    {
        onFinish = callback;

        detail.setCard(card);
        detail.refresh();
    }

    public void finish()
    {
        gameObject.SetActive(false);

        if (onFinish != null)
        {
            onFinish();
        }

        onFinish = null;
    }
}
