/// <summary>
/// The "type" column of the boost table.
/// </summary>
public enum BoostType
{
	none,
	attack,
	defense,
	upkeep,
	march_size,
	gather,
	food,
	wood,
	ore,
	silver,
	shield,
	anti_scout
}
