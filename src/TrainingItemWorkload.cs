using UnityEngine;

/// <summary>
/// Only carries the workload code for this entry and has no behaviour of its own.
/// </summary>
public class TrainingItemWorkload : MonoBehaviour {
	[HideInInspector]
	public string workloadCode;					// the workload code belong to this trope

}
