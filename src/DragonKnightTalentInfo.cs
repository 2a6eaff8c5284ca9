/// <summary>
/// A dragon-knight talent skill: its script name (ID), icon, cooldown in turns, mana cost, whom it
/// is cast on ("self" or the enemy), its power and its tree (1 warrior, 2 knight, 3 mage).
/// </summary>
public class DragonKnightTalentInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "image_path")]
	public string imagePath;

	[Config(Name = "cd_time")]
	public int cdTime;

	[Config(Name = "mana_cost")]
	public int manaCost;

	[Config(Name = "target")]
	public string target;

	[Config(Name = "value")]
	public int value;

	[Config(Name = "tree")]
	public int tree;

	public bool IsMyself()
	{
		return target == "self";
	}
}
