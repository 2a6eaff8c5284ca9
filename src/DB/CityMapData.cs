using System.Collections;

namespace DB
{
	/// <summary>
	/// A building of the player's city: its id, type and level.
	/// </summary>
	public class CityMapData
	{
		public long buildingId;
		public string type;
		public int level;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "building_id", ref buildingId);
			DatabaseTools.UpdateData(record, "type", ref type);
			DatabaseTools.UpdateData(record, "level", ref level);
		}
	}
}
