using System.Collections.Generic;

/// <summary>
/// The startup content's "configstartup", keyed by platform (UtilTextFormat.GetPlatformString):
/// {"buildVersions":{"Android":29},"diskAssets":{"Android":{"version":1}},"isMaintenance":false,
/// "useTargetIPv6":{"Android":false},"appStoreUrl":{"Android":"market://details?id=..."}}.
/// </summary>
public class BaseConfigStartup
{
	/// <summary>
	/// The lowest build number allowed to play; an older build is asked to update.
	/// </summary>
	public Dictionary<string, int> buildVersions;
	public Dictionary<string, DiskAssetsData> diskAssets;
	public bool isMaintenance;
	public Dictionary<string, bool> useTargetIPv6;
	public Dictionary<string, string> appStoreUrl;

	/// <summary>
	/// The latest disk assets package; a lower local version downloads it.
	/// </summary>
	public class DiskAssetsData
	{
		public int version;
	}
}
