/// <summary>
/// The look of a dragon knight.
/// </summary>
public enum DragonKnightGender
{
	Male,
	Female
}
