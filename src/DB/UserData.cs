using System.Collections;

namespace DB
{
	/// <summary>
	/// A player's record.
	/// </summary>
	public class UserData
	{
		public long uid;
		public string userName;
		public string language;
		public int world_id;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "uid", ref uid);
			DatabaseTools.UpdateData(record, "name", ref userName);
			DatabaseTools.UpdateData(record, "language", ref language);
			DatabaseTools.UpdateData(record, "world_id", ref world_id);
			DatabaseTools.UpdateData(record, "alliance_id", ref allianceId);
		}

		public long allianceId;
	}
}
