using UnityEngine;

/// <summary>
/// A set of animation clips kept as a disk asset: character and ball clips at the same index play
/// together, and a slot may be empty.
/// </summary>
public class AnimationHolder : ScriptableObject
{
	public AnimationClip[] characterAnimation;
	public AnimationClip[] ballAnimation;
}
