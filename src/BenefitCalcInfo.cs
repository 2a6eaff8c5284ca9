/// <summary>
/// A row of the benefit formula table: which benefit totals feed the formula (param1 as a
/// percentage sum, param2 as a flat sum) and which formula combines them with the base value.
/// </summary>
public class BenefitCalcInfo
{
	public int internalId;
	public string ID;
	public int formula;
	public string[] param1;
	public string[] param2;

	/// <summary>
	/// Raises the base by the percentage, then adds the flat value.
	/// </summary>
	public static float BenefitFormula1(float baseValue, float a, float b)
	{
		return baseValue * (1f + a) + b;
	}

	/// <summary>
	/// Lowers the base by the percentage, then takes off the flat value (costs, upkeep).
	/// </summary>
	public static float BenefitFormula2(float baseValue, float a, float b)
	{
		return baseValue * (1f - a) - b;
	}

	/// <summary>
	/// Divides the base by the speed percentage, then takes off the flat value (durations).
	/// </summary>
	public static float BenefitFormula4(float baseValue, float a, float b)
	{
		return baseValue / (1f + a) - b;
	}
}
