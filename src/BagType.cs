/// <summary>
/// The equipment bags: the hero's and the dragon knight's.
/// </summary>
public enum BagType
{
	Hero,
	DragonKnight
}
