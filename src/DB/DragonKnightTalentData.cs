namespace DB
{
	/// <summary>
	/// A talent the player's knight has learned.
	/// </summary>
	public class DragonKnightTalentData
	{
		public int talentId;
	}
}
