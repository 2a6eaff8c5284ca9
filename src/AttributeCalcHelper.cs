using System.Collections.Generic;
using DB;

/// <summary>
/// Works out a dragon knight's values from base values, benefit formulas and its benefits.
/// </summary>
public class AttributeCalcHelper
{
	static AttributeCalcHelper _instance;

	public static AttributeCalcHelper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AttributeCalcHelper();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The base value through the formula of the calc row, its percent and flat parameters summed
	/// from the benefits (by the properties' short keys); an unknown calc id gives the base value.
	/// </summary>
	public float GetFinalData(int baseValue, string calcId, Dictionary<string, float> benefits)
	{
		BenefitCalcInfo calc = ConfigManager.inst.DB_BenefitCalc.GetData(calcId);
		if (calc == null)
		{
			return baseValue;
		}
		float a = Sum(calc.param1, benefits);
		float b = Sum(calc.param2, benefits);
		switch (calc.formula)
		{
		case 1:
			return BenefitCalcInfo.BenefitFormula1(baseValue, a, b);
		case 2:
			return BenefitCalcInfo.BenefitFormula2(baseValue, a, b);
		case 4:
			return BenefitCalcInfo.BenefitFormula4(baseValue, a, b);
		}
		return baseValue;
	}

	static float Sum(string[] propertyIds, Dictionary<string, float> benefits)
	{
		float sum = 0f;
		float value;
		if (propertyIds != null && benefits != null)
		{
			foreach (string id in propertyIds)
			{
				PropertyDefinition property = ConfigManager.inst.DB_Properties[id];
				if (property != null && benefits.TryGetValue(property.ShortKey, out value))
				{
					sum += value;
				}
			}
		}
		return sum;
	}

	/// <summary>
	/// The knight's attribute through its calc row ("calc_dragon_knight_" and the type's name in
	/// lower case) with the knight's benefits.
	/// </summary>
	public int CalcDragonKnightAttribute(DragonKnightAttibute.Type type, DragonKnightData data)
	{
		return (int)GetFinalData(data.GetAttibute(type), "calc_dragon_knight_" + type.ToString().ToLowerInvariant(), data.Benefits);
	}

	/// <summary>
	/// The health or mana the knight of that player (0: the player) has left in its dungeon run;
	/// its full value when it has no run.
	/// </summary>
	public int GetCurrentAttibuteValueInDungen(DragonKnightAttibute.Type type, long uid)
	{
		DragonKnightDungeonData dungeon = DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData(uid);
		if (dungeon != null && type == DragonKnightAttibute.Type.Health)
		{
			return dungeon.Health;
		}
		if (dungeon != null && type == DragonKnightAttibute.Type.MP)
		{
			return dungeon.Mana;
		}
		DragonKnightData knight = DBManager.inst.DB_DragonKnight.GetDragonKnightData(uid);
		return knight == null ? 0 : CalcDragonKnightAttribute(type, knight);
	}
}
