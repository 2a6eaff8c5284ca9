using System.Collections;

namespace DB
{
	/// <summary>
	/// A world boss standing on the map: its id and the config row of the boss.
	/// </summary>
	public class WorldBossData
	{
		public long id;
		public int configId;
		public Coordinate Location;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "id", ref id);
			DatabaseTools.UpdateData(record, "config_id", ref configId);
			DatabaseTools.UpdateData(record, "world_id", ref Location.K);
			DatabaseTools.UpdateData(record, "map_x", ref Location.X);
			DatabaseTools.UpdateData(record, "map_y", ref Location.Y);
		}
	}
}
