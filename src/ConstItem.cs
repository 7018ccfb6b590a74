/// <summary>
/// Keeps the token item IDs and the sprite names for currency and token icons.
/// </summary>
public class ConstItem {

	// Tokens
	public const string TOKEN_BRONZE_COIN = "TOK0001";	
	public const string TOKEN_BLUEPRINT = "TOK0002";
	public const string TOKEN_LOTTERY_TICKET = "TOK0003";
	public const string TOKEN_GOLDEN_TICKET = "TOK0004";
	
	public const string SPRITE_CASH = "home_icon_money_01";
	public const string SPRITE_GOLD = "home_icon_gold_01";
	/// <summary>
	/// Each token sprite name is "general_icon_token_" plus the token ID, so TOK0001 gives
	/// general_icon_token_TOK0001.
	/// </summary>
	public const string SPRITE_BRONZE_COIN = "general_icon_token_TOK0001";
	public const string SPRITE_BLUEPRINT = "general_icon_token_TOK0002";
	public const string SPRITE_LOTTERY_TICKET = "general_icon_token_TOK0003";
}
