using System.Collections;

namespace DB
{
	/// <summary>
	/// A legend (hero card) of a player.
	/// </summary>
	public class LegendCardData
	{
		public long uid;
		public int legendId;
		public int level;

		public void Decode(Hashtable data, long ownerUid)
		{
			uid = ownerUid;
			DatabaseTools.UpdateData(data, "uid", ref uid);
			DatabaseTools.UpdateData(data, "legend_id", ref legendId);
			DatabaseTools.UpdateData(data, "level", ref level);
		}
	}
}
