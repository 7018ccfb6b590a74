/// <summary>
/// Names each feature twice: once as a lowercase string key and once as a FeatureID number. The
/// enum lists the same features in the same order, after CUSTOM.
/// </summary>
public class ConstFeature {
	public const string CARD = "card";
	public const string CARD_LEVELUP = "card_levelup";
	public const string CARD_EVOLVE = "card_evolve";
	public const string CLUB = "club";
	public const string EQUIPMENTS = "equipments";
	public const string EQUIPMENTS_FUSE = "equipment_fuse";
	public const string CONSUMABLES = "consumables";
	public const string CHALLENGE = "challenge";
	public const string COMPETITION = "competition";
	public const string SIDEJOBS = "sidejobs";
	public const string SHOPEQUIPMENTS = "shop_equipments";
	public const string QUEST_CHANGECITY = "quest_changecity";
	public const string FRIENDLY = "friendly";
			
    /// <summary>
    /// CUSTOM takes 0, so CARD is 1 and FRIENDLY is 13. The string for EQUIPMENTS_FUSE is the
    /// singular "equipment_fuse".
    /// </summary>
    public enum FeatureID {
	    CUSTOM = 0,
		CARD,
		CARD_LEVELUP,
		CARD_EVOLVE,
		CLUB,
		EQUIPMENTS,
		EQUIPMENTS_FUSE,
		CONSUMABLES,
		CHALLENGE,
		COMPETITION,
		SIDEJOBS,
		SHOPEQUIPMENTS,
		QUEST_CHANGECITY,
		FRIENDLY
    }
}
