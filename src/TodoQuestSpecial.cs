using UnityEngine;

/// <summary>
/// Placeholder type that keeps the base behaviour: never completed and no button.
/// </summary>
public class TodoQuestSpecial : TodoType {
	public TodoQuestSpecial() {}
}
