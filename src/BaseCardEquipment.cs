/// <summary>
/// Kinds of equipment-like items shown in the equipment views.
/// </summary>
public class BaseCardEquipment
{
	public static class CardEquipmentType
	{
		/// <summary>
		/// An owned piece of equipment, the only kind that wears down, so the one whose durability is
		/// shown.
		/// </summary>
		public const int EQUIPMENT = EquipmentType.USER;
	}
}
