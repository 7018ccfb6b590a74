/*
 * Draws three on-screen text boxes on each GUI pass: a description of the sample scene, the WASD
 * movement keys and the red trigger volume.
 */
using UnityEngine;

public class BasicCharacterControllerGUI : MonoBehaviour 
{
	void OnGUI()
	{
		GUILayout.TextArea("This is a small Sample Scene, showing how you might seamlessly transition from a Dynamic Gameplay camera into a cutscene.");
		GUILayout.Space(10);
		GUILayout.TextArea("W, A, S and D : Move Character.");
		GUILayout.TextArea("Move into the RED trigger volume to trigger the small sequence.");
	}
}
