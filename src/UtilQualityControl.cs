/*
 * Holds an SD or HD quality choice set in the inspector, HD by default.
 */
using UnityEngine;

public class UtilQualityControl : MonoBehaviour {
    public enum Quality {
        SD, HD
    }

	public Quality desiredQuality = Quality.HD;
}
