/*
 * Lazily created singleton holding one shared FSRandom, which initialize builds from a seed and
 * count. Destroy drops the instance, so the next GetInstance has no generator until initialize
 * runs again.
 */
using UnityEngine;

/**
 * Utility class to generate randomization.
 */
public class UtilRandomizer {
	private static UtilRandomizer Instance;

	public FSRandom mainRandomizer;

	public static UtilRandomizer GetInstance() {
		if(Instance == null)
			Instance = new UtilRandomizer();

		return Instance;
	}

	public static void Destroy() {
		Instance = null;
	}

	public static FSRandom GetNewFSRandomInstance(int seed, int count) {
		return new FSRandom(seed, count);
	}

	/**
	 * Initialize Randomizer.
	 */
	public void initialize(int seed, int count){
		mainRandomizer = GetNewFSRandomInstance(seed, count);
	}
}
