/*
 * A lazily created singleton that applies club changes to the cached UserSelf at once and then
 * sends them through ClubRequestHandler. Destroy drops the instance, so the next GetInstance
 * builds a new one bound to the current user.
 */
using Newtonsoft.Json.Linq;

public class ClubAction {

	private static ClubAction Instance;

	private UserSelf user;
	
	public ClubAction () {
		this.user = UserSelf.GetInstance();
	}
	
	public static ClubAction GetInstance () {
		if (ClubAction.Instance == null) {
			ClubAction.Instance = new ClubAction();
		}
		return ClubAction.Instance;
	}
	
	public static void Destroy () {
		ClubAction.Instance = null;
	}
	
	public JObject setShirtNumberSelf (int shirtNumber, string shirtName) {
		JObject result = new JObject();
		
		string selfID = this.user.userID;
		this.user.clubData.shirtNumbers[selfID] = shirtNumber;
		this.user.clubDetails.number = shirtNumber;
		this.user.nameShirt = shirtName;
		
		ClubRequestHandler.SetShirtNumberSelf(shirtNumber, shirtName);
		
		// Always reports "#0", the code callers compare against for success.
		result["error"] = "#0";
		
		return result;	
	}
}
