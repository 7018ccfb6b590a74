using Newtonsoft.Json.Linq;

/// <summary>
/// Client-side checks and changes for quest actions, kept as a lazy singleton. The user is captured
/// at construction; Destroy clears it, so the next GetInstance reads it again.
/// </summary>
public class QuestAction
{
	private static QuestAction Instance;

	private UserSelf user;

	public QuestAction()
	{
		user = UserSelf.GetInstance();
	}

	public static QuestAction GetInstance()
	{
		if (Instance == null)
		{
			Instance = new QuestAction();
		}
		return Instance;
	}

	public static void Destroy()
	{
		Instance = null;
	}

	/// <summary>
	/// The transfer cost is checked and paid locally, the city is switched, and the change is
	/// queued for the server. The returned object's "error" is "#0" on success, "$cash" when the
	/// cash is short and "#3002" for an unknown city; on an error nothing changes.
	/// </summary>
	public JObject changeCity(string cityID)
	{
		JObject _resultData = new JObject();

		BaseSystemQuestCityData cityData = SystemQuest.GetInstance().getSystemQuestCityDataById(cityID);
		if (cityData == null)
		{
			_resultData["error"] = "#3002"; // Something went wrong.
			return _resultData;
		}

		if (user.cash < cityData.transferCost)
		{
			_resultData["error"] = "$cash";
			return _resultData;
		}

		user.modifyCash(-cityData.transferCost);
		user.currCityID = cityData.cityID;
		user.currCityName = cityData.cityName;

		QuestRequestHandler.ChangeCity(cityID);

		_resultData["error"] = "#0"; // OK
		return _resultData;
	}
}
