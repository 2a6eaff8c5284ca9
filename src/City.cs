/// <summary>
/// The city's zones.
/// </summary>
public class City
{
	public enum ZONE_TYPE
	{
		Rural,
		Urban,
		Fixed
	}
}
