using System.Collections.Generic;

/// <summary>
/// One fame leaderboard: {"categoryID":"...","categoryName":"...","categoryType":0,
/// "rankDataTime":0,"lastIndex":99,"selfIndex":-1,"rankDataList":[{FameRank}, ...]}. The server
/// sends only some ranks, each carrying its own index; adjustData lays them out so that
/// rankDataList[i] is the rank with index i, and null where none is loaded yet. selfIndex is -1
/// when the player is not ranked.
/// </summary>
public class BaseLeaderboardData
{
	public string categoryID;
	public string categoryName;
	public int categoryType;
	public int rankDataTime;
	public int lastIndex;
	public int selfIndex;
	public List<FameRank> rankDataList;

	public class FameRank
	{
		public int index;
		public int rank;
		public string userID;
		public string name;
		public int level;
		public int generation;
		public int fame;
		public BaseUser.UserAvatar avatar;
	}

	/// <summary>
	/// Spreads the received ranks over lastIndex + 1 slots, by their index.
	/// </summary>
	public void adjustData()
	{
		List<FameRank> received = rankDataList;
		rankDataList = new List<FameRank>(new FameRank[lastIndex + 1]);
		registerDataRange(received);
	}

	/// <summary>
	/// Puts each rank at its index, replacing what was there.
	/// </summary>
	public void registerDataRange(List<FameRank> rankList)
	{
		foreach (FameRank fameRank in rankList)
		{
			rankDataList[fameRank.index] = fameRank;
		}
	}

	/// <summary>
	/// The loaded ranks from startIndex to endIndex, both inclusive, in index order; the range is
	/// cut at lastIndex and ranks not loaded yet are left out.
	/// </summary>
	public List<FameRank> getRankRange(int startIndex, int endIndex)
	{
		List<FameRank> range = new List<FameRank>();
		for (int i = startIndex; i <= endIndex && i <= lastIndex; i++)
		{
			if (rankDataList[i] != null)
			{
				range.Add(rankDataList[i]);
			}
		}
		return range;
	}
}
