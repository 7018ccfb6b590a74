using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Server addresses of this build. They come from the settings file shipped in Resources
/// (ServerSettings): the game server's base URL, with the startup, login, action and asset paths
/// under it, and the chat server's address, each with an IPv6 form used while UseTargetIPv6 is on.
/// </summary>
public class UtilUrlGetter
{
	private const string SETTINGS_FILE = "ServerSettings";

	private class ServerSettings
	{
		public string baseUrl;
		public string baseUrlIPv6;
		public string startupPath;
		public string loginPath;
		public string actionPath;
		public string assetsPath;
		public string externalAssetsPath;
		public string chatIP;
		public string chatIPv6;
	}

	private static ServerSettings Settings;

	/// <summary>
	/// Starts from the saved startup choice; callers turn it off when an IPv6 connection fails.
	/// </summary>
	public static bool UseTargetIPv6;

	public static void Initialize()
	{
		LoadSettings();
		UseTargetIPv6 = UserPersistence.GetTargetIPv6();
	}

	public static string GetStartupUrl()
	{
		return GetBaseUrl() + GetSettings().startupPath;
	}

	public static string GetLoginUrl()
	{
		return GetBaseUrl() + GetSettings().loginPath;
	}

	public static string GetActionUrl()
	{
		return GetBaseUrl() + GetSettings().actionPath;
	}

	/// <summary>
	/// Folder of the disk asset packages; the platform folder and file name are added by the caller.
	/// </summary>
	public static string GetAssetsUrl()
	{
		return GetBaseUrl() + GetSettings().assetsPath;
	}

	/// <summary>
	/// Folder of the single downloaded textures; the texture name is added by the caller.
	/// </summary>
	public static string GetExternalAssetsUrl()
	{
		return GetBaseUrl() + GetSettings().externalAssetsPath;
	}

	public static string GetChatIP(bool forceIpv4)
	{
		return (UseTargetIPv6 && !forceIpv4) ? GetSettings().chatIPv6 : GetSettings().chatIP;
	}

	private static string GetBaseUrl()
	{
		return UseTargetIPv6 ? GetSettings().baseUrlIPv6 : GetSettings().baseUrl;
	}

	/// <summary>
	/// Read on first use when Initialize has not run yet.
	/// </summary>
	private static ServerSettings GetSettings()
	{
		if (Settings == null)
			LoadSettings();
		return Settings;
	}

	private static void LoadSettings()
	{
		TextAsset asset = Resources.Load<TextAsset>(SETTINGS_FILE);
		Settings = JsonConvert.DeserializeObject<ServerSettings>(asset.text);
	}
}
