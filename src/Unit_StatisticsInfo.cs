/// <summary>
/// A troop's base statistics.
/// </summary>
public class Unit_StatisticsInfo
{
	/// <summary>
	/// Unlike every other field of this class, internalId has no Config attribute, so no config
	/// name is given for it.
	/// </summary>
	public int internalId;

	/// <summary>
	/// Each Config name is lower case with underscores and need not match its field's name, as icon
	/// does not match Troop_ICON.
	/// </summary>
	[Config(Name = "id")]
	public string ID;

	[Config(Name = "troop_class_id")]
	public string Troop_Class_ID;

	/// <summary>
	/// Upkeep is a float, as is Speed; the other numeric statistics are whole numbers.
	/// </summary>
	[Config(Name = "upkeep")]
	public float Upkeep;

	[Config(Name = "training_time")]
	public int Training_Time;

	[Config(Name = "heal_time")]
	public int Heal_Time;

	[Config(Name = "health")]
	public int Health;

	[Config(Name = "attack")]
	public int Attack;

	[Config(Name = "defense")]
	public int Defense;

	[Config(Name = "gather_capacity")]
	public int GatherCapacity;

	[Config(Name = "speed")]
	public float Speed;

	[Config(Name = "type")]
	public string Type;

	[Config(Name = "power")]
	public int Power;

	[Config(Name = "icon")]
	public string Troop_ICON;

	[Config(Name = "loc_id")]
	public string Troop_Name_LOC_ID;

	[Config(Name = "tier")]
	public int Troop_Tier;

	[Config(Name = "priority")]
	public int Priority;
}
