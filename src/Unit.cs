/*
 * Models a stack of troops of one class and count over a statistics definition. It derives the
 * class name, adjusts the city's tier-one troop totals on entering or leaving, and computes carry
 * capacity from per-type load properties.
 */
using UnityEngine;
using System;

public class Unit
{
    private string _class;
	private int _count;
	
	private Unit_StatisticsInfo _definition;

    /// <summary>
    /// Looks up the definition by class name and level; the class name is stored as given.
    /// </summary>
    public Unit(string className, int level, int count)
    {
        _class = className;
        _count = count;
		_definition = ConfigManager.inst.DB_Unit_Statistics.GetData(_class, level); 
    }

    public Unit(string id, int count):this(ConfigManager.inst.DB_Unit_Statistics.GetData(id), count)
	{
	}
    /// <summary>
    /// unitDef must not be null, because its ID is read first. The checks run in order, so the
    /// defense IDs are matched before the plain names they contain: "defense_vscavalry" yields
    /// "defense_vscavalry", not "cavalry". If nothing matches, _class stays null.
    /// </summary>
    public Unit(Unit_StatisticsInfo unitDef, int count)
	{		
        if (unitDef.ID.Contains("defense_vsinfantry"))
        {
            _class = "defense_vsinfantry";
        }
        else if (unitDef.ID.Contains("defense_vscavalry"))
        {
            _class = "defense_vscavalry";
        }
        else if (unitDef.ID.Contains("defense_vsranged"))
        {
            _class = "defense_vsranged";
        }
        else if (unitDef.ID.Contains("defense_vsartilleryclose"))
        {
            _class = "defense_vsartilleryclose";
        }
        else if (unitDef.ID.Contains("infantry"))
        {
            _class = "infantry";
        }
        else if (unitDef.ID.Contains("cavalry"))
        {
            _class = "cavalry";
        }
        else if (unitDef.ID.Contains("ranged"))
        {
            _class = "ranged";
        }
        else if (unitDef.ID.Contains("mage"))
        {
            _class = "mage";
        }
        else if (unitDef.ID.Contains("siege"))
        {
            _class = "siege";
        }
        else if (unitDef.ID.Contains("hero"))
        {
            _class = "hero";
        }
        else if (unitDef.ID.Contains("boss"))
        {
            _class = "boss";
        }

		_count = count;		
		_definition = unitDef; 
	}

    public string Class
    {
        get { return _class; }
    }
	public Unit_StatisticsInfo Definition
	{		
		get
		{
			return _definition;			
		}
	}
	
	public int Count
	{
		get { return _count; }
		set { _count = value; }
	}

    public void EnterCity()
    {
        // EnterCity and LeaveCity use the current Count, so changing Count between them offsets
        // the city by different amounts.
        UpdateGarrison(_count);    //update city troops number.
    }

    public void LeaveCity()
    {
        UpdateGarrison(-_count);
    }

    /// <summary>
    /// Only "basic" definitions change the city totals, under the matching "_t1" key; any other
    /// type leaves them unchanged.
    /// </summary>
    public void UpdateGarrison(int amount)
    {
        if (_definition.Type.Equals("basic"))
        {
            if (_definition.ID.Contains("infantry"))     //is_t1_troop
            {
                GameEngine.Instance.PlayerData.CityData.OffsetTroopTypeCount("infantry_t1", amount);
            }
            else if (_definition.ID.Contains("cavalry"))     //is_t1_troop
            {
                GameEngine.Instance.PlayerData.CityData.OffsetTroopTypeCount("cavalry_t1", amount);
            }
            else if (_definition.ID.Contains("ranged"))     //is_t1_troop
            {
                GameEngine.Instance.PlayerData.CityData.OffsetTroopTypeCount("ranged_t1", amount);
            }
            else if (_definition.ID.Contains("mage"))     //is_t1_troop
            {
                GameEngine.Instance.PlayerData.CityData.OffsetTroopTypeCount("mage_t1", amount);
            }
            else if (_definition.ID.Contains("siege"))     //is_t1_troop
            {
                GameEngine.Instance.PlayerData.CityData.OffsetTroopTypeCount("siege_t1", amount);
            }
        }
    }
		
    public int GatherCapacity(int heroID = 0)
	{
		return GatherCapacity(_definition, _count, heroID);
	}

    /// <summary>
    /// Per-unit capacity adjusted by the type's load property and the hero, multiplied by count and
    /// truncated. For example, 12.5 × 3 = 37.5 gives 37. Mage uses ARTYCLOSE_LOAD and siege uses
    /// ARTYFAR_LOAD; a null or non-basic definition gives 0.
    /// </summary>
    public static int GatherCapacity(Unit_StatisticsInfo unitDef, int unitCount, int heroID)
    {
        if (unitDef != null && unitDef.Type.Equals("basic"))
        {
            if (unitDef.ID.Contains("infantry"))
            {
                return (int)(unitCount * Property.EffectiveValue(unitDef.GatherCapacity, Property.INFANTRY_LOAD, heroID));
            }
            else if (unitDef.ID.Contains("cavalry"))
            {
                return (int)(unitCount * Property.EffectiveValue(unitDef.GatherCapacity, Property.CAVALRY_LOAD, heroID));
            }
            else if (unitDef.ID.Contains("ranged"))
            {
                return (int)(unitCount * Property.EffectiveValue(unitDef.GatherCapacity, Property.RANGED_LOAD, heroID));
            }
            else if (unitDef.ID.Contains("mage"))
            {
                return (int)(unitCount * Property.EffectiveValue(unitDef.GatherCapacity, Property.ARTYCLOSE_LOAD, heroID));
            }
            else if (unitDef.ID.Contains("siege"))
            {
                return (int)(unitCount * Property.EffectiveValue(unitDef.GatherCapacity, Property.ARTYFAR_LOAD, heroID));
            }
        }

        return 0;
    }
}
