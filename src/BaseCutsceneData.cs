using System.Collections.Generic;

/// <summary>
/// Records of the match cutscene tables. A scene is played with its code and scene data, a string
/// array whose entries (user ids, "HOME"/"AWAY") the tables point at by index; -1 means no index.
/// </summary>
public class BaseCutsceneData
{
	/// <summary>
	/// A 2D scene: widgets to change and the 2D sequence to play (-1 for none). A subScene lets a
	/// 3D scene of the same code play as well.
	/// </summary>
	public class Data2D
	{
		public List<int> sceneIndexes;
		public int sequenceIndex = -1;
		public bool subScene;
		public bool general;
		public int userDataIndex = -1;
		public int clubDataIndex = -1;
		public string clubDataType;
		public List<DataModify> dataModify = new List<DataModify>();

		public bool isValid(string[] sceneData, string userId)
		{
			return IsValid(sceneData, userId, general, userDataIndex, clubDataIndex);
		}
	}

	/// <summary>
	/// Sets the text, sprite or texture of the widget at treeString ('|' separated child names)
	/// to dataContent, or to a "#" placeholder resolved from sceneData[indexData].
	/// </summary>
	public class DataModify
	{
		public string componentType;
		public string treeString;
		public string dataContent;
		public int indexData;
	}

	/// <summary>
	/// Maps a scene code to a 3D sequence; roleIndexes gives the sceneData index of each actor role
	/// ("ACTOR_1".."ACTOR_3").
	/// </summary>
	public class ConvertData3D
	{
		public List<int> sceneIndexes;
		public int sequenceIndex;
		public bool general;
		public int userDataIndex = -1;
		public int clubDataIndex = -1;
		public string clubDataType;
		public Dictionary<string, int> roleIndexes = new Dictionary<string, int>();

		public bool isValid(string[] sceneData, string userId)
		{
			if (!IsValid(sceneData, userId, general, userDataIndex, clubDataIndex))
			{
				return false;
			}
			foreach (int index in roleIndexes.Values)
			{
				if (index >= sceneData.Length)
				{
					return false;
				}
			}
			return true;
		}

		public int getSceneDataIndex(string role)
		{
			return roleIndexes[role];
		}

		/// <summary>
		/// The role played by the user, the one whose index is userDataIndex, or null.
		/// </summary>
		public string getCoreRole()
		{
			foreach (KeyValuePair<string, int> pair in roleIndexes)
			{
				if (pair.Value == userDataIndex)
				{
					return pair.Key;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The players of a 3D sequence and, per role, the stats a skill card must raise to be shown.
	/// </summary>
	public class BaseData3D
	{
		public int sequenceIndex;
		public List<PlayerData> playerList = new List<PlayerData>();
		public Dictionary<string, List<string>> stats = new Dictionary<string, List<string>>();
	}

	/// <summary>
	/// playerCode is a role ("SELF", "ACTOR_1".."ACTOR_3") or a lineup role ("GK", "ST", ...);
	/// playerIndex is the 3D model; playerSide 0 for the scene's own side, 1 for the other.
	/// </summary>
	public class PlayerData
	{
		public string playerCode;
		public int playerIndex;
		public int playerSide;
	}

	/// <summary>
	/// An entry fits when the scene data holds every index it reads, and an entry only for the user
	/// (neither general nor by club) fits only when the user is in it.
	/// </summary>
	private static bool IsValid(string[] sceneData, string userId, bool general, int userDataIndex, int clubDataIndex)
	{
		if (userDataIndex >= sceneData.Length || clubDataIndex >= sceneData.Length)
		{
			return false;
		}
		if (!general && clubDataIndex == -1 && userDataIndex != -1)
		{
			return sceneData[userDataIndex].Equals(userId);
		}
		return true;
	}
}
