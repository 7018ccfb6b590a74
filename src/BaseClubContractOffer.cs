/// <summary>
/// One club's contract offer, from club.getcontractoffers' "contractoffers": {"type":"pro_clubid",
/// "clubID":"...","name":"...","reputation":0,"compID":"...","compFullname":"...","state":"..."}.
/// state is the localization key of the club's standing, or empty.
/// </summary>
public class BaseClubContractOffer
{
	public string type;
	public string clubID;
	public string name;
	public int reputation;
	public string compID;
	public string compFullname;
	public string state;
}
