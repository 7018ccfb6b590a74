/// <summary>
/// Where an EquipmentDetailBase.EquipmentData came from, as in its equipmentType.
/// </summary>
public static class EquipmentType
{
	public const int USER = EquipmentDetailBase.EQUIPMENT_USER;
}
