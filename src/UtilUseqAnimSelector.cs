/*
 * Holds one animation clip reference set in the Inspector and has no behaviour of its own.
 */
using UnityEngine;

public class UtilUseqAnimSelector : MonoBehaviour 
{
	public AnimationClip animationClip;
}
