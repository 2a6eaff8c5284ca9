/// <summary>
/// A troop kind of a march, named by its localisation key.
/// </summary>
public class TroopInfo
{
	public string m_Name;
}
