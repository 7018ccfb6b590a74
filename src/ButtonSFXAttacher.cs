using UnityEngine;

/// <summary>
/// Gives every button under a root the button click sound, so buttons made at run time sound like
/// the ones placed in the scene.
/// </summary>
public class ButtonSFXAttacher : MonoBehaviour
{
	public AudioClip buttonSound;

	/// <summary>
	/// Buttons that already have a sound of their own keep it.
	/// </summary>
	public void attachButtonSound(GameObject root)
	{
		foreach (UIButton button in root.GetComponentsInChildren<UIButton>(true))
		{
			if (button.GetComponent<UIPlaySound>() == null)
			{
				UIPlaySound sound = button.gameObject.AddComponent<UIPlaySound>();
				sound.audioClip = buttonSound;
			}
		}
	}
}
