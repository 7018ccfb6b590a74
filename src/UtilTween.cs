/*
 * Shows or hides a GameObject through its UIPlayTween components, or toggles it directly if it has
 * none. Forward shows use tween group 0 and reverse shows use group 1, while hides swap the two
 * groups. Hides also set each tween to disable the object when it finishes in the played
 * direction.
 */
using UnityEngine;

public class UtilTween
{
	public static void ActivateObject(GameObject obj, bool forward)
	{
		UIPlayTween[] tweens = obj.GetComponents<UIPlayTween>();

		if(tweens == null || tweens.Length == 0)
		{
			obj.SetActive(true);
		}
		else
		{
			foreach (UIPlayTween tween in tweens)
			{
				// EnableThenPlay lets the tween start on an inactive object.
				tween.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;

				if(forward)
				{
					tween.tweenGroup = 0;
				}
				else
				{			
					tween.tweenGroup = 1;
				}
				tween.Play(forward);			
			}
		}
	}

	public static void DeactivateObject(GameObject obj, bool forward)
	{
		UIPlayTween[] tweens = obj.GetComponents<UIPlayTween>();

		if(tweens == null || tweens.Length == 0)
		{
			obj.SetActive(false);
		}
		else
		{
			foreach (UIPlayTween tween in tweens)
			{	
				if(forward)
				{					
					tween.tweenGroup = 1;
					tween.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;	
				}
				else
				{					
					tween.tweenGroup = 0;
					tween.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
				}
				tween.Play(forward);
			}
		}
	}
}
