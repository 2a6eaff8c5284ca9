using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The members of an alliance, by uid.
	/// </summary>
	public class AllianceMembers
	{
		public Dictionary<long, AllianceMemberData> datas = new Dictionary<long, AllianceMemberData>();

		public AllianceMemberData Get(long uid)
		{
			AllianceMemberData member;
			return datas.TryGetValue(uid, out member) ? member : null;
		}

		/// <summary>
		/// Replaces the members by the record's list of {uid, title}.
		/// </summary>
		public void Decode(ArrayList records)
		{
			datas.Clear();
			foreach (object item in records)
			{
				Hashtable record = item as Hashtable;
				if (record == null)
				{
					continue;
				}
				AllianceMemberData member = new AllianceMemberData();
				member.Decode(record);
				datas[member.uid] = member;
			}
		}
	}
}
