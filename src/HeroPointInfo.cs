/// <summary>
/// A level of the hero and the total experience it starts at.
/// </summary>
public class HeroPointInfo
{
	public int internalId;

	[Config(Name = "level")]
	public int Level;

	[Config(Name = "experience_required")]
	public int ExperienceRequired;
}
