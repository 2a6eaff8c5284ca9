/// <summary>
/// The sprite atlases the ring-menu buttons take their icons from.
/// </summary>
public enum AtlasType
{
	Gui_2
}
