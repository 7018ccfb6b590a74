using UnityEngine;

/// <summary>
/// One block of the cup bracket: four ties of the first shown round, two of the second and the
/// tie of the third that their winners meet in.
/// </summary>
public class CompItemCup : MonoBehaviour
{
	public CompBlockCup[] blockA;
	public CompBlockCup[] blockB;
	public CompBlockCup blockC;
}
