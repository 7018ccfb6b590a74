/*
 * Keeps one shared copy of the user's login reward data. GetInstance creates it lazily, and each
 * JSON sync replaces the whole object.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

/*
 * Hệ thống dữ liệu các phần thưởng đăng nhập cho user
 */
public class SystemLoginRewards
{
    private static SystemLoginRewards Instance;

    private BaseSystemLoginRewards loginRewardsData;

    /// <summary>
    /// Starts with a default BaseSystemLoginRewards so getSystemLoginRewards has an object to
    /// return before any sync.
    /// </summary>
    public SystemLoginRewards()
    {
        loginRewardsData = new BaseSystemLoginRewards();
    }

    public static SystemLoginRewards GetInstance()
    {
        if (Instance == null)
        {
            Instance = new SystemLoginRewards();
        }
        return Instance;
    }

    public static void Destroy()
    {
        // Drops only the reference, so the next GetInstance builds a fresh store with default
        // data.
        Instance = null;
    }

    public void syncSystemLoginWithJSON(JToken jsondata)
    {
        loginRewardsData = jsondata.ToObject<BaseSystemLoginRewards>();
    }

    public BaseSystemLoginRewards getSystemLoginRewards()
    {
        return this.loginRewardsData;
    }
}
