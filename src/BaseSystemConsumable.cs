using System.Collections.Generic;

/// <summary>
/// One entry of the startup content's "gameconsumables" list: {"itemID":"...","name":"...",
/// "description":"...","category":"energy","effect":{"energy":10}}. The effect holds only the keys
/// its category uses, each key one effect: "energy" {"energy":10}, "condition" {"condition":20},
/// "energy_cond" both, "recover" {"recover_type":-1,"recover_value":3}.
/// </summary>
public class BaseSystemConsumable
{
	public string itemID;
	public string name;
	public string description;
	public string category;
	public Dictionary<string, int> effect;
}
