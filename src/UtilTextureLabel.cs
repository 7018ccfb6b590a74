/*
 * Renders a label into a texture. The static factory instantiates a prefab and sets the label's
 * text and both colours. It points the camera at a new RenderTexture, waits for the end of the
 * frame, passes the texture to the callback, then detaches it and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class UtilTextureLabel : MonoBehaviour
{
	public delegate void OnTextureCreated(UtilTextureLabel creator, Texture texture);
	public Camera renderCamera;
	public UILabel contentLabel;
	public int width;
	public int height;
	
	public static UtilTextureLabel CreateTextureLabel(string prefabName, string textContent, Color textColor, OnTextureCreated onCreated)
	{
		UtilTextureLabel textureLabel = UtilGeneral.ShowPrefab(prefabName).GetComponent<UtilTextureLabel>();
		textureLabel.createTextureLabel(textContent, textColor, onCreated);
		return textureLabel;
	}

	public void createTextureLabel(string textContent, Color textColor, OnTextureCreated onCreated)
	{
		renderCamera.targetTexture = new RenderTexture((int)width, (int)height, 24);
		contentLabel.text = textContent;
		contentLabel.color = textColor;
		contentLabel.effectColor = textColor;
		StartCoroutine(createTexture(onCreated));
	}

	private IEnumerator createTexture(OnTextureCreated onCreated)
	{
		yield return new WaitForEndOfFrame();
		// The callback is invoked without a null check, so onCreated must be supplied.
		onCreated(this, renderCamera.targetTexture);
		renderCamera.targetTexture = null;
		Destroy(gameObject);
	}
}
