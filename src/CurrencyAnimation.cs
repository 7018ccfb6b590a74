/*
 * Plays its animation once on start, sets the label text, and destroys itself on request.
 */
using UnityEngine;

public class CurrencyAnimation : MonoBehaviour
{
	public UILabel labelValue;
	public UIPlayAnimation playAnim;
	
	void Start()
	{
		playAnim.Play(true);
	}
	
	public void setText(string text)
	{
		labelValue.text = text;
	}

	public void destroy()
	{
		Destroy(gameObject);
	}
}
