using System.Collections;

/// <summary>
/// A fallen knight (GvE) camp on the world map, as the server tells it: where it stands, its boss
/// (a config id) and the boss's health.
/// </summary>
public class GveCampData
{
	public Coordinate location;
	public int configId;
	public long hp;
	public long maxHp;

	/// <summary>
	/// Takes the fields the reply holds; a reply that is no Hashtable changes nothing.
	/// </summary>
	public void Decode(object orgData)
	{
		Hashtable data = orgData as Hashtable;
		if (data == null)
		{
			return;
		}
		DatabaseTools.UpdateData(data, "world_id", ref location.K);
		DatabaseTools.UpdateData(data, "map_x", ref location.X);
		DatabaseTools.UpdateData(data, "map_y", ref location.Y);
		DatabaseTools.UpdateData(data, "config_id", ref configId);
		DatabaseTools.UpdateData(data, "hp", ref hp);
		DatabaseTools.UpdateData(data, "max_hp", ref maxHp);
	}
}
