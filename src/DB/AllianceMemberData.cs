using System.Collections;

namespace DB
{
	/// <summary>
	/// A member of an alliance: the player and the title (rank) held.
	/// </summary>
	public class AllianceMemberData
	{
		public long uid;
		public int title;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "uid", ref uid);
			DatabaseTools.UpdateData(record, "title", ref title);
		}
	}
}
