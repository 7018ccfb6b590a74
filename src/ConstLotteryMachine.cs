/// <summary>
/// Names three item categories as strings: consumables, equipments and cards.
/// </summary>
public class ConstLotteryMachine {
    public const string CAT_CONS 	= "consumables";
    public const string CAT_EQUIP	= "equipments";
    public const string CAT_CARD	= "cards";
}
