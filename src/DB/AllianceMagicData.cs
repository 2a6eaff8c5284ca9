using System.Collections;

namespace DB
{
	/// <summary>
	/// A spell of the player's alliance temple: which temple skill it is (its config internal id)
	/// and its state; "powerUp" while the members charge it.
	/// </summary>
	public class AllianceMagicData
	{
		public long magicId;
		public long allianceId;
		public int skillId;
		public string state;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "magic_id", ref magicId);
			DatabaseTools.UpdateData(record, "alliance_id", ref allianceId);
			DatabaseTools.UpdateData(record, "skill_id", ref skillId);
			DatabaseTools.UpdateData(record, "state", ref state);
		}
	}
}
