using System.Collections;

namespace DB
{
	/// <summary>
	/// The tiles of the world map in the server's replies and pushes ("map" records, each a tile
	/// with world_id, map_x, map_y and what stands on it; removals name the tiles the same way).
	/// They go to the loaded blocks of PVPMapData instead of being stored here.
	/// </summary>
	public class MapDB : IDBTable
	{
		public string TableName
		{
			get { return "map"; }
		}

		public void UpdateDatas(ArrayList records)
		{
			PVPMapData.Instance.SetKingdomMap(records);
		}

		public void RemoveDatas(ArrayList keys)
		{
			PVPMapData.Instance.DeleteKingdomMap(keys);
		}

		/// <summary>
		/// Nothing is kept here to clear.
		/// </summary>
		public void Clear()
		{
		}
	}
}
