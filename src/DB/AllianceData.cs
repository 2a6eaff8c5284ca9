using System.Collections;

namespace DB
{
	/// <summary>
	/// An alliance: its name and tag, its creator and its members with their titles.
	/// </summary>
	public class AllianceData
	{
		/// <summary>
		/// The title of the alliance's leader, and of the one leading in the leader's place.
		/// </summary>
		public const int TITLE_HIGH_LORD = 6;
		public const int TITLE_TEMP_HIGH_LORD = 5;

		public long allianceId;
		public string allianceName = string.Empty;
		public string allianceAcronym = string.Empty;
		public long creatorId;
		public AllianceMembers members = new AllianceMembers();

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "alliance_id", ref allianceId);
			DatabaseTools.UpdateData(record, "name", ref allianceName);
			DatabaseTools.UpdateData(record, "acronym", ref allianceAcronym);
			DatabaseTools.UpdateData(record, "creator_uid", ref creatorId);
			ArrayList memberRecords = record["members"] as ArrayList;
			if (memberRecords != null)
			{
				members.Decode(memberRecords);
			}
		}

		public AllianceMemberData GetHighLord()
		{
			return GetByTitle(TITLE_HIGH_LORD);
		}

		public AllianceMemberData GetTempHighLord()
		{
			return GetByTitle(TITLE_TEMP_HIGH_LORD);
		}

		private AllianceMemberData GetByTitle(int title)
		{
			foreach (AllianceMemberData member in members.datas.Values)
			{
				if (member.title == title)
				{
					return member;
				}
			}
			return null;
		}
	}
}
