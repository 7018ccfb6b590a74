/*
 * Base for equipment display widgets. It holds one EquipmentData view model built from one of
 * three sources: an owned item, a system definition at a chosen grade, or the equipped record.
 * equipmentType records which source was used. Subclasses read the protected equipment field when
 * drawing. Fields a source does not supply keep their default values.
 */
using UnityEngine;

public class EquipmentDetailBase : MonoBehaviour {

	// enums
	public const int EQUIPMENT_USER = 0;
	public const int EQUIPMENT_EQUIPPED = 1;
	public const int EQUIPMENT_SYSTEM = 2;

	/// <summary>
	/// Null until a setEquipment overload runs; setEquipmentNull clears it again.
	/// </summary>
	protected EquipmentData equipment;

	public class EquipmentData
	{
		public int equipmentType;
		public string itemID;
		public string name;
		public int grade;
		public int equipLvl;
		public int numSlots;
		public int numUsedSlot;
		public string bgID;
		public int durability;
		public BaseStats totalStats;
		public bool premium;
		public bool isEquipped;
		public BaseSystemEquipment.SkillData skill;

		// extended data
		public string uidx;
		public int maxDurr;
		public string category;
		public int buyPrice;
	}
	
	virtual public void setEquipmentNull()
	{
		this.equipment = null;
	}

	virtual public void setEquipment(BaseUserSelf.UserEquipment eqp)
	{
		// The one-argument form treats the owned item as not equipped.
		setEquipment(eqp, false);
	}
	virtual public void setEquipment(BaseUserSelf.UserEquipment eqp, bool isEquipped)
	{
        // bgID and premium are not copied from the owned record but read from the item's system
        // definition.
        BaseSystemEquipment sysEquipment = SystemEquipment.GetInstance().getEquipmentById(eqp.itemID);

        this.equipment = new EquipmentData();
		this.equipment.equipmentType = EQUIPMENT_USER;
		this.equipment.itemID = eqp.itemID;
		this.equipment.name = eqp.name;
		this.equipment.grade = eqp.grade;
		this.equipment.equipLvl = eqp.equipLvl;
		this.equipment.numSlots = eqp.numSlots;
		this.equipment.numUsedSlot = eqp.numUsedSlot;
		this.equipment.totalStats = eqp.totalStats;

        this.equipment.bgID = sysEquipment.bgID;
        this.equipment.premium = sysEquipment.premium;

		this.equipment.isEquipped = isEquipped;
		this.equipment.uidx = eqp.uidx;
		this.equipment.durability = eqp.durability;
		this.equipment.maxDurr = eqp.maxDurr;
		this.equipment.skill = eqp.skill;
	}
	
	virtual public void setEquipment(BaseSystemEquipment sysEquipment, int grade)
	{
		this.equipment = new EquipmentData();
		this.equipment.equipmentType = EQUIPMENT_SYSTEM;
		this.equipment.itemID = sysEquipment.itemID;
		this.equipment.name = sysEquipment.name;
		this.equipment.grade = grade;
		// Level, slot count, durability and buy price all come from the grade; durability starts
		// equal to its maximum and no slots are used.
		this.equipment.equipLvl = sysEquipment.getEquipLevelFromGrade(grade);
		this.equipment.numSlots = sysEquipment.getNumSlotsFromGrade(grade);
		this.equipment.numUsedSlot = 0;
		this.equipment.totalStats = sysEquipment.stats;
		this.equipment.durability = sysEquipment.getDurabilityFromGrade(grade);
		this.equipment.maxDurr = sysEquipment.getDurabilityFromGrade(grade);

		this.equipment.bgID = sysEquipment.bgID;
		this.equipment.premium = sysEquipment.premium;

		this.equipment.isEquipped = false;
		this.equipment.category = sysEquipment.category;
		this.equipment.buyPrice = sysEquipment.getBuyPriceFromGrade(grade);
		this.equipment.skill = sysEquipment.skill;
	}
	
	/// <summary>
	/// Durability and maxDurr stay 0 here, and name and skill come from the system definition
	/// rather than the equipped record.
	/// </summary>
	virtual public void setEquipment(BaseUser.UserEquipped equipEquipment)
	{
		BaseSystemEquipment sysEquipment = SystemEquipment.GetInstance().getEquipmentById(equipEquipment.itemID);

		this.equipment = new EquipmentData();
		this.equipment.equipmentType = EQUIPMENT_EQUIPPED;
		this.equipment.itemID = equipEquipment.itemID;
		this.equipment.name = sysEquipment.name;
		this.equipment.grade = equipEquipment.grade;
		this.equipment.equipLvl = sysEquipment.getEquipLevelFromGrade(equipEquipment.grade);
		this.equipment.numSlots = sysEquipment.getNumSlotsFromGrade(equipEquipment.grade);
		this.equipment.numUsedSlot = equipEquipment.numUsedSlot;
		this.equipment.totalStats = equipEquipment.totalStats;
		
		this.equipment.bgID = sysEquipment.bgID;
		this.equipment.premium = sysEquipment.premium;
		
		this.equipment.isEquipped = true;
		this.equipment.skill = sysEquipment.skill;
	}

	virtual public void setEquipment(EquipmentData eqp)
	{
		// Stores the given object itself, so later changes made to it by the caller show on the
		// next refresh.
		this.equipment = eqp;
	}


	// util methods
	public Color getGradeColor(bool isShadow)
	{
		// Reads equipment.grade, so a setEquipment overload must have run first.
		return UtilColor.GetEquipmentGradeColor(this.equipment.grade, isShadow);
	}
	
}
