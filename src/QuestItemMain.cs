using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of a city's quest map prefab; holds the city's quest spots by spot key.
/// </summary>
public class QuestItemMain : MonoBehaviour
{
	public string cityID;

	/// <summary>
	/// Parallel lists: spots[i] is the spot for the key spotKeys[i] ("A", "B", ...).
	/// </summary>
	public string[] spotKeys;
	public QuestSpot[] spots;

	private Dictionary<string, QuestSpot> spotMap;

	/// <summary>
	/// Built on first use, so it is ready as soon as the prefab is created.
	/// </summary>
	public Dictionary<string, QuestSpot> citySpot
	{
		get
		{
			if (spotMap == null)
			{
				spotMap = new Dictionary<string, QuestSpot>();
				for (int i = 0; i < spotKeys.Length; i++)
				{
					spotMap[spotKeys[i]] = spots[i];
				}
			}
			return spotMap;
		}
	}
}
