using System.Collections;

namespace DB
{
	/// <summary>
	/// A table of one kind of alliance building on the map, by id.
	/// </summary>
	public abstract class AllianceBuildingDB<T> : DBTable<long, T> where T : AllianceBuildingData, new()
	{
		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(T data, Hashtable record)
		{
			data.Decode(record);
		}

		/// <summary>
		/// The record of the building standing at that place; null when none does.
		/// </summary>
		public T GetDataByCoordinate(Coordinate location)
		{
			foreach (T data in datas.Values)
			{
				if (data.Location.K == location.K && data.Location.X == location.X && data.Location.Y == location.Y)
				{
					return data;
				}
			}
			return null;
		}
	}
}
