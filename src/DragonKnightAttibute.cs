/// <summary>
/// The attributes of a dragon knight.
/// </summary>
public class DragonKnightAttibute
{
	public enum Type
	{
		Health,
		MP,
		Damge,
		Defense,
		Rebund,
		Speed,
		Strong,
		Intelligence,
		Constitution,
		Armor,
		FireDamge,
		NaturalDamge,
		WaterDamge,
		MagiceDamge,
		MPRecover,
		HealthRecover
	}
}
