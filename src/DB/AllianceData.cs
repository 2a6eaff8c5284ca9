using System.Collections;

namespace DB
{
	/// <summary>
	/// An alliance: its name and tag, its badge (symbol code), its creator and its members with
	/// their titles.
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

		/// <summary>
		/// The badge: flag, shield and pattern packed in one number.
		/// </summary>
		public int allianceSymbolCode;
		public AllianceMembers members = new AllianceMembers();

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "alliance_id", ref allianceId);
			DatabaseTools.UpdateData(record, "name", ref allianceName);
			DatabaseTools.UpdateData(record, "acronym", ref allianceAcronym);
			DatabaseTools.UpdateData(record, "creator_uid", ref creatorId);
			DatabaseTools.UpdateData(record, "symbol_code", ref allianceSymbolCode);
			ArrayList memberRecords = record["members"] as ArrayList;
			if (memberRecords != null)
			{
				members.Decode(memberRecords);
			}
		}

		/// <summary>
		/// The name with the tag: "(TAG)Name".
		/// </summary>
		public string allianceFullName
		{
			get { return string.IsNullOrEmpty(allianceAcronym) ? allianceName : "(" + allianceAcronym + ")" + allianceName; }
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
