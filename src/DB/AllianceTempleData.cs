namespace DB
{
	/// <summary>
	/// An alliance temple (dragon altar) on the map: built, held and in the same states as a fortress.
	/// </summary>
	public class AllianceTempleData : AllianceFortressData
	{
	}
}
