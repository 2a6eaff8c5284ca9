using System.Collections;

namespace DB
{
	/// <summary>
	/// The zone a fortress claims around it: the fortress's place and alliance, and the zone's
	/// reach, a diamond of that many tiles (Manhattan distance) around the fortress.
	/// </summary>
	public class ZoneBorderData
	{
		public long Id;
		public long AllianceID;
		public long FortressID;
		public int Range;
		public Coordinate Location;

		/// <summary>
		/// Whether the tile lies in the zone.
		/// </summary>
		public bool Contains(Coordinate location)
		{
			return location.K == Location.K && System.Math.Abs(location.X - Location.X) + System.Math.Abs(location.Y - Location.Y) <= Range;
		}

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "id", ref Id);
			DatabaseTools.UpdateData(record, "alliance_id", ref AllianceID);
			DatabaseTools.UpdateData(record, "fortress_id", ref FortressID);
			DatabaseTools.UpdateData(record, "range", ref Range);
			DatabaseTools.UpdateData(record, "world_id", ref Location.K);
			DatabaseTools.UpdateData(record, "map_x", ref Location.X);
			DatabaseTools.UpdateData(record, "map_y", ref Location.Y);
		}
	}
}
