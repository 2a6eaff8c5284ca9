using System.Collections;

namespace DB
{
	/// <summary>
	/// A city's record: its owner, level and place on the world map.
	/// </summary>
	public class CityData
	{
		public long cityId;
		public long uid;
		public int level;
		public Coordinate cityLocation;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "city_id", ref cityId);
			DatabaseTools.UpdateData(record, "uid", ref uid);
			DatabaseTools.UpdateData(record, "level", ref level);
			DatabaseTools.UpdateData(record, "world_id", ref cityLocation.K);
			DatabaseTools.UpdateData(record, "map_x", ref cityLocation.X);
			DatabaseTools.UpdateData(record, "map_y", ref cityLocation.Y);
		}
	}
}
