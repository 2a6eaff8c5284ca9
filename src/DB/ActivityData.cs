using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// An event of the game as the server tells it: its type, its id, when it runs (server seconds)
	/// and the kingdoms it names (for the kingdom invasion, the kingdoms that may be invaded).
	/// </summary>
	public class ActivityData
	{
		public string type;
		public int activityId;
		public long startTime;
		public long endTime;
		public List<int> worldIds = new List<int>();

		public bool IsRunning
		{
			get
			{
				long now = NetServerTime.inst.ServerTimestamp;
				return startTime <= now && now < endTime;
			}
		}

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "type", ref type);
			DatabaseTools.UpdateData(record, "activity_id", ref activityId);
			DatabaseTools.UpdateData(record, "start_time", ref startTime);
			DatabaseTools.UpdateData(record, "end_time", ref endTime);
			ArrayList worlds = record["world_ids"] as ArrayList;
			if (worlds != null)
			{
				worldIds.Clear();
				foreach (object world in worlds)
				{
					worldIds.Add(System.Convert.ToInt32(world));
				}
			}
		}
	}
}
