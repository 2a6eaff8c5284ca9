/// <summary>
/// The equipment slots of the hero and the dragon knight; the number is the slot's id in the data.
/// </summary>
public enum HeroItemType
{
	Helmet = 1,
	Armor = 2,
	Weapon = 3,
	Boots = 4,
	Ring = 5,
	Amulet = 6
}
