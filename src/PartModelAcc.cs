/*
 * Swaps an accessory onto a character in one of two ways. In the first, its mesh and material are
 * copied onto the base skinned renderer. In the second, when standAlone is set, it hides that
 * renderer and places itself beside it as a separate object. A standalone accessory with an idle
 * clip runs its own cycle on the legacy Animation component each frame: idle, then after a random
 * delay the rare clip, then idle again. setSpecialMode pauses that cycle so that playSpecialSet
 * and playSpecialIdle choose the clips instead.
 */
using UnityEngine;

public class PartModelAcc : PartModelEquip
{
	private const float CROSSFADE_START = 1f;
	private const float CROSSFADE_TIME = 0.5f;
	private const float CROSSFADE_IDLE = 1f;
	/// <summary>
	/// The delay before the rare clip is drawn between these bounds, in seconds.
	/// </summary>
	private const float MIN_IDLE_RANDOM = 5f;
	private const float MAX_IDLE_RANDOM = 10f;
	
	public bool standAlone;
	public AnimationClip idleAnimation;
	public AnimationClip rareAnimation;

	public System.Collections.Generic.List<string> matchingSet;

	private bool initialized;
	private bool specialSetMode;

	private float idleRandom;
	private string currentAnimation;

    // Update is called once per frame
    void Update()
    {
		updateAnimation();
	}

	public override void switchEquip(SkinnedMeshRenderer basePart,ref GameObject extPart)
	{
		// Any previous extra object is destroyed first, so the caller's reference never points at
		// a dead object.
		if ( extPart != null )
		{
			Destroy(extPart);
			extPart = null;
		}
		
		if ( standAlone )
		{
			basePart.gameObject.SetActive(false);
			transform.parent = basePart.transform.parent;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.localEulerAngles = Vector3.zero;
			
			// The whole hierarchy takes the base renderer's layer, so the accessory is drawn where
			// the hidden part would have been.
			setLayerRecursive(transform,basePart.gameObject.layer);
			
			// Handing this object back through the ref lets the next switchEquip call destroy it.
			extPart = gameObject;
			
			initialize();
		}
		else
		{
			basePart.gameObject.SetActive(true);
			basePart.sharedMesh = meshRenderer.sharedMesh;
			basePart.material = meshRenderer.material;
			
			Destroy(gameObject);
		}
	}

	public void setSpecialMode(string setName)
	{
		if ( standAlone && matchingSet.Contains(setName) )
		{
			specialSetMode = true;
			Debug.Log("Acc Special Mode: " + setName);
		}
	}
	
	public void playSpecialSet(string animName)
	{
		if ( specialSetMode )
		{
			// A name with no matching animation state falls back to the idle clip.
			if ( animation[animName] != null )
			{
				playAnimation(animName);
			}
			else
			{
				playAnimation(idleAnimation);
			}
		}
	}
	
	public void playSpecialIdle()
	{
		if ( specialSetMode )
		{
			playAnimation(idleAnimation);
		}
	}

	private void initialize()
	{
		if ( !initialized && standAlone &&idleAnimation != null )
		{
			initialized = true;
			// An empty name makes the next updateAnimation start the idle clip and roll the first
			// delay.
			currentAnimation = string.Empty;
		}
	}
	
	private void playAnimation(AnimationClip anim)
	{
		string animName = anim.name;
		playAnimation(animName);
	}
	
	private void playAnimation(string animName)
	{
		// Fading into idle takes 1 second and any other clip 0.5 seconds.
		float fadeTime = animName.Equals(idleAnimation.name)? CROSSFADE_IDLE: CROSSFADE_TIME;
		animation.CrossFade(animName,fadeTime);
		currentAnimation = animName;
		
		Debug.Log("Acc Play Anim: " + animName);
	}
	
	private void updateAnimation()
	{
		if ( initialized && !specialSetMode )
		{
			if ( string.IsNullOrEmpty(currentAnimation) )
			{
				playAnimation(idleAnimation);
				idleRandom = Random.Range(MIN_IDLE_RANDOM,MAX_IDLE_RANDOM);
			}
			else
			{
				if ( rareAnimation != null )
				{
					// The timer counts down by frame time. With a roll of 7.3, the rare clip
					// starts about 7.3 seconds after idle began; once it stops playing, idle
					// resumes with a fresh roll.
					idleRandom -= Time.deltaTime;

					if ( currentAnimation == idleAnimation.name && idleRandom < 0f )
					{
						playAnimation(rareAnimation);
					}
					else if ( currentAnimation == rareAnimation.name && !animation.IsPlaying(currentAnimation) )
					{
						playAnimation(idleAnimation);
						idleRandom = Random.Range(MIN_IDLE_RANDOM,MAX_IDLE_RANDOM);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the layer depth-first on this transform and every descendant.
	/// </summary>
	private void setLayerRecursive(Transform trans,int layer)
	{
		trans.gameObject.layer = layer;
		foreach ( Transform child in trans )
		{
			setLayerRecursive(child,layer);
		}
	}
}
