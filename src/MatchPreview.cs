using System.Collections.Generic;

/// <summary>
/// The pre-match data reply of club.getprematchdata, kept by MatchPreviewGetter: the match's name
/// and the names of each side's members.
/// </summary>
public class MatchPreview
{
	public string matchName;
	public List<string> membersHome = new List<string>();
	public List<string> membersAway = new List<string>();
}
