/*
 * Holds a UIRoot reference, a manual height and an aspect-ratio limit.
 */
using UnityEngine;

public class CustomRootScaling : MonoBehaviour
{
	private UIRoot root;
	
	public int manualHeight = 640;
	public float aspectRatioLimit = 1.42f;
}
