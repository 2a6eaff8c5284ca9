/// <summary>
/// Helpers of the hero profiles (portraits).
/// </summary>
public static class HeroProfileUtils
{
	/// <summary>
	/// Whether the player's hero has a new profile not yet seen (the "new" badge).
	/// </summary>
	public static bool HasNewHeroProfile()
	{
		DB.HeroData hero = PlayerData.inst.heroData;
		return hero != null && hero.newProfile;
	}
}
