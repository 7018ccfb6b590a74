using UnityEngine;

/// <summary>
/// Lets events play the tween forward (true) or in reverse (false) without passing an argument.
/// </summary>
public class PlayTweenTrigger : MonoBehaviour 
{
	public UIPlayTween tween;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void PlayForward()
	{
		tween.Play(true);
	}

	public void PlayReverse()
	{
		tween.Play(false);
	}
}
