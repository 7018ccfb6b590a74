/*
 * Holds references to an intro goal block's info label, task label and animation object.
 */
using UnityEngine;

public class HomeBlockIntroGoals : MonoBehaviour
{
	public UILabel labelInfo;
	public UILabel labelTask;
	public GameObject blockAnim;
}
