using UnityEngine;

public class ParticleHelper : MonoBehaviour
{
	public ParticleSystem particle;

	public bool destroyAfterPlay;
	
	// Update is called once per frame
	void Update()
	{
		// IsAlive stays true while any particle lives, so the object is removed only after the
		// last one dies.
		if ( destroyAfterPlay && !particle.IsAlive() )
			Destroy(gameObject);
	}
}
