/*
 * Lowers the assigned sequence's playback rate by one unit per second of elapsed time, but only
 * during the first five seconds.
 */
using UnityEngine;

public class AlterPlaybackForASequence : MonoBehaviour 
{
	public WellFired.USSequencer sequence;
	float	runningTime;
	
	// Update is called once per frame
	void Update () 
	{
		runningTime += Time.deltaTime;
		if(!sequence || runningTime > 5)
			return;
		
		sequence.PlaybackRate = sequence.PlaybackRate - Time.deltaTime*1;

	}
}
