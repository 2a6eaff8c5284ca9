using System.Collections;

namespace DB
{
	/// <summary>
	/// The boss of the player's alliance, fought at the alliance portal: its config, health and
	/// when it was last loaded.
	/// </summary>
	public class AllianceBossData
	{
		public long AllianceId;
		public int ConfigId;
		public long CurrentHealth;
		public long MaxHealth;
		public long UpdateTime;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "alliance_id", ref AllianceId);
			DatabaseTools.UpdateData(record, "config_id", ref ConfigId);
			DatabaseTools.UpdateData(record, "health", ref CurrentHealth);
			DatabaseTools.UpdateData(record, "max_health", ref MaxHealth);
		}
	}
}
