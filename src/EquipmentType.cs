/// <summary>
/// Whose equipment sets a switch slot shows.
/// </summary>
public enum EquipmentType
{
	PLAYER
}
