/// <summary>
/// One entry of the startup content's "tokens" list: {"itemID":"...","name":"...","description":"..."}.
/// </summary>
public class BaseSystemToken
{
	public string itemID;
	public string name;
	public string description;
}
