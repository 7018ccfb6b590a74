using UnityEngine;

/// <summary>
/// One task row of the quest details; QuestMenuDetails fills it.
/// </summary>
public class QuestItemCondition : MonoBehaviour
{
	public UIToggle toggle;
	public UILabel infoLabel;
	public UILabel completionLabel;
	public GameObject blockHighlight;
}
