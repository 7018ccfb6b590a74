/// <summary>
/// Where an EquipmentDetailBase.EquipmentData came from, as in its equipmentType.
/// </summary>
public static class EquipmentType
{
	public const int USER = EquipmentDetailBase.EQUIPMENT_USER;
	public const int EQUIPPED = EquipmentDetailBase.EQUIPMENT_EQUIPPED;
	public const int SYSTEM = EquipmentDetailBase.EQUIPMENT_SYSTEM;
}
