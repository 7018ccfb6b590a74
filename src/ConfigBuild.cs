/// <summary>
/// This build's switches and the localization files it loads.
/// </summary>
public class ConfigBuild
{
	/// <summary>
	/// Debug overlay (Z+X+C), the home debug keys and the debug navigation.
	/// </summary>
	public const bool DEBUG_MODE = true;

	/// <summary>
	/// Skips platform sign-in, push registration and billing set-up at the title.
	/// </summary>
	public const bool PLATFORM_CHECK_SKIP = false;

	public const bool RESTORE_ENABLED = true;
	public const bool PREMIUM_ENABLED = true;

	/// <summary>
	/// Lets the home screen send its follow-up requests on its own (daily login claim, read news,
	/// home data refresh).
	/// </summary>
	public const bool AUTOACTION_ENABLED = true;

	/// <summary>
	/// Uses only the assets inside the build and never downloads disk assets.
	/// </summary>
	public const bool EXTENDED_FORCE_INTERNAL = false;

	/// <summary>
	/// Resources paths, without extension, loaded by SplashScreen at start.
	/// </summary>
	public static readonly string[] InternalLocalizationFiles = { "Localization Internal" };

	/// <summary>
	/// Extended asset resource names, loaded by DiskAssetsManager from disk when installed
	/// externally, else from Resources/Extended Asset/Asset Resource.
	/// </summary>
	public static readonly string[] ExternalLocalizationFiles = { "Localization External.csv" };
}
