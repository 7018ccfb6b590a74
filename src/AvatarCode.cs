using UnityEngine;

/// <summary>
/// Marks an avatar choice toggle with the part it sets and the code it gives that part.
/// </summary>
public class AvatarCode : MonoBehaviour
{
	public enum Parts
	{
		Head,
		SkinColor,
		Hair,
		HairColor
	}

	public Parts part;
	public int code;
}
