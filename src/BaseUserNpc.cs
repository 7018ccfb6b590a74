/*
 * Fills an NPC's stats from keyed data. npc_id and name write the inherited ID and first name, and
 * visual turns a slot-to-item map into equipment entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseUserNpc : BaseUserStats
{
    public List<BaseSystemEquipment.SkillData> skills;

    // set public variables
    public string npc_id
    {
        set { userID = value; }
    }

    public string name
    {
        set { nameFirst = value; }
    }

    public Dictionary<string, string> visual
    {
        set
        {
            // Only the keys in the map are touched. An empty or null item clears that slot;
            // otherwise the slot gets a new entry holding just the item ID and a fresh BaseStats.
            foreach (KeyValuePair<string, string> pair in value)
            {
                if (string.IsNullOrEmpty(pair.Value))
                {
                    equipments[pair.Key] = null;
                }
                else
                {
                    BaseUser.UserEquipped equipment = new BaseUser.UserEquipped();
                    equipment.itemID = pair.Value;
                    equipment.totalStats = new BaseStats();
                    equipments[pair.Key] = equipment;
                }
            }
        }
    }
}
