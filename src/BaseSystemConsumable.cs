using System.Collections.Generic;

/// <summary>
/// One entry of the startup content's "gameconsumables" list: {"itemID":"...","name":"...",
/// "description":"...","category":"recover","effect":{"energy":10,"condition":0,"recover_type":0,
/// "recover_value":0}}. Which effect keys are read depends on the category.
/// </summary>
public class BaseSystemConsumable
{
	public string itemID;
	public string name;
	public string description;
	public string category;
	public Dictionary<string, int> effect;
}
