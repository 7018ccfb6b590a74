/*
 * Copies the chosen colour into the scene's ambient light every frame, in edit mode as well.
 */
using UnityEngine;

namespace WellFired
{
	[ExecuteInEditMode]
	public class AmbientLightAdjuster : MonoBehaviour 
	{
		public Color ambientLightColor = Color.red;

		void Update () 
		{
			RenderSettings.ambientLight = ambientLightColor;
		}
	}
}
