/*
 * Validates a player's choice of challenge type against the configured challenge categories and,
 * if it is allowed, records it locally and forwards it to the server. A lazily created singleton
 * keeps the system config and the user it read at construction. Destroy drops the instance, so the
 * next GetInstance rebuilds it from current data. setChallengeType returns a JObject whose "error"
 * field holds a result code, with "#0" meaning success.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ChallengeAction
{
	private static ChallengeAction Instance;

    private BaseSystemConfig systemConfig;
    private UserSelf user;

	public ChallengeAction()
	{
        // Config and user are read only once here, so a replaced config is seen only after Destroy
        // and a new GetInstance.
        systemConfig = SystemConfig.GetInstance().config;
        user = UserSelf.GetInstance();
    }

	public static ChallengeAction GetInstance(){
		if (Instance == null){
			Instance = new ChallengeAction();
		}

		return Instance;
	}

	public static void Destroy(){
		Instance = null;
	}

	/// <summary>
	/// Client validation for selecting a challenge type.
	/// </summary>
	/// <param name="setType">Type.</param>
	public JObject setChallengeType(string setType)
    {
        JObject _resultData = new JObject();

        BaseSystemConfig.ChallengeCategories category = null;

        List<BaseSystemConfig.ChallengeCategories> _categories = systemConfig.confActivity.challenge.categories;
        // Linear search by code; if codes repeat, the first match wins.
        foreach (BaseSystemConfig.ChallengeCategories c in _categories)
        {
            if (c.code == setType)
            {
                category = c;
                break;
            }
        }

        if (category == null)
        {
            _resultData["error"] = "#3002"; // Something went wrong.
            return _resultData;
        }

        // Generation gate: a user at generation 2 picking a category with unlockGen 3 gets
        // "#1002", and nothing is changed.
        if (user.generation < category.unlockGen)
        {
            _resultData["error"] = "#1002"; // You do not meet the requirements for this challenge.
            return _resultData;
        }

		// The local type is set before cached challenge data is invalidated and the request is
		// sent, so later reads see the new type.
		user.challenge.setType = category.code;

		ChallengeDataGetter.GetInstance().invalidateChallengeData();
        
        ChallengeRequestHandler.SetChallengeType(setType);
        _resultData["error"] = "#0"; // OK
        
        return _resultData;
    }

}
