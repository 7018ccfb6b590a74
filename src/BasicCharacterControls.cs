/*
 * Pushes the character's rigidbody with the WASD keys using relative forces scaled by strength and
 * frame time, and ignores all input while the assigned cutscene is playing.
 */
using UnityEngine;

public class BasicCharacterControls : MonoBehaviour 
{
	public	WellFired.USSequencer cutscene;
	public float strength = 10.0f;
	
	void Update () 
	{
		if(cutscene && cutscene.IsPlaying)
			return;
		
		float speed = strength * Time.deltaTime;
		// W and S push along the local X axis, with W toward negative X; A and D push along local
		// Z.
		if(Input.GetKey(KeyCode.W))
			rigidbody.AddRelativeForce(-speed, 0, 0);
		if(Input.GetKey(KeyCode.S))
			rigidbody.AddRelativeForce(speed, 0, 0);
		if(Input.GetKey(KeyCode.A))
			rigidbody.AddRelativeForce(0, 0, -speed);
		if(Input.GetKey(KeyCode.D))
			rigidbody.AddRelativeForce(0, 0, speed);
	}
}
