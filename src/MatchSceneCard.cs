/*
 * Passes a signal on to the scene to start its pending card cutscene.
 */
using UnityEngine;

public class MatchSceneCard : MonoBehaviour {
	public MatchScene scene;

	private void OnSignal(){
		scene.startCardSequence ();
	}
}
