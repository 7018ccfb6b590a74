/*
 * Holds one shared copy of three server-supplied configuration blocks, each made by converting a
 * Json.NET token into its typed object. A block's property returns null until its sync method has
 * run, so callers such as UserAccount.updateIntroPhase need the sync done first.
 */
using Newtonsoft.Json.Linq;

public class SystemConfig
{
	private static SystemConfig Instance;

	private BaseSystemConfig _systemConfig;
	private BaseConfigStartup _configStartup;
	private BaseLimitedPackage _limitedPackage;
	
	public SystemConfig ()
	{
	}
	
	public static SystemConfig GetInstance()
	{
		if (Instance == null)
		{
			Instance = new SystemConfig();
		}
		
		return Instance;
	}
	
	/// <summary>
	/// Clearing the instance makes the next GetInstance build a fresh object with all three blocks
	/// null again.
	/// </summary>
	public static void Destroy()
	{
		Instance = null;
	}
		
	public void syncSystemConfigWithJSON(JToken jsondata)
	{
		_systemConfig = jsondata.ToObject<BaseSystemConfig>();
	}

    public void syncConfigStartupWithJToken(JToken token)
    {
        _configStartup = token.ToObject<BaseConfigStartup>();
    }

	public void syncLimitedPackageData(JToken data) {
		_limitedPackage = data.ToObject<BaseLimitedPackage>();
	}

	public BaseSystemConfig config
	{
		get
		{
			return _systemConfig;
		}
	}

    public BaseConfigStartup configStartup
    {
        get
        {
            return _configStartup;
        }
    }	

	public BaseLimitedPackage limitedPackage
	{
		get {
			return _limitedPackage;
		}
	}
}
