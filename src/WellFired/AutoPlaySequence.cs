/*
 * Plays the assigned sequence once, after delay seconds of frame time have accumulated; Start only
 * logs an error if no sequence is set.
 */
using UnityEngine;

namespace WellFired
{
	public class AutoPlaySequence : MonoBehaviour
	{
		public USSequencer sequence;
		
		public float delay = 1f;
		private float currentTime;
		private bool hasPlayed = false;
		
		void Start()
		{
			if(!sequence)
			{
				Debug.LogError("You have added an AutoPlaySequence, however you haven't assigned it a sequence", gameObject);
				return;
			}
		}
		
		void Update()
		{
			if(hasPlayed)
				return;
			
			currentTime += Time.deltaTime;
			
			// Without a sequence, time keeps accumulating, and playback starts as soon as one is
			// assigned.
			if(currentTime >= delay)
				if(sequence)
			{
				sequence.Play();
				hasPlayed = true;
			}
		}
	}
}
