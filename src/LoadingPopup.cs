/*
 * Popup component whose Start and Update methods are empty.
 */
using UnityEngine;

public class LoadingPopup : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
