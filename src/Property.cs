using DB;

/// <summary>
/// Values after the player's percentage benefit of a property.
/// </summary>
public class Property
{
	public const string INFANTRY_LOAD = "prop_infantry_load_percent";
	public const string CAVALRY_LOAD = "prop_cavalry_load_percent";
	public const string RANGED_LOAD = "prop_ranged_load_percent";
	public const string ARTYCLOSE_LOAD = "prop_artyclose_load_percent";
	public const string ARTYFAR_LOAD = "prop_artyfar_load_percent";

	/// <summary>
	/// The base value raised by the player's total of the property.
	/// </summary>
	public static float EffectiveValue(float baseValue, string propertyId, int heroID)
	{
		return baseValue * (1f + DBManager.inst.DB_Local_Benefit.Get(propertyId).total);
	}
}
