/// <summary>
/// The "category" column of the boost table.
/// </summary>
public enum BoostCategory
{
	none,
	war,
	economy
}
