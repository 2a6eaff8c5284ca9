using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// A player's hero (lord): the equipment it wears, its artifacts by slot, its time-limited
	/// artifact, and whether a new hero profile (portrait) waits to be seen.
	/// </summary>
	public class HeroData
	{
		public long uid;
		public EquipmentSlots equipments = new EquipmentSlots();
		public Dictionary<int, int> artifacts = new Dictionary<int, int>();
		public int timeLimitedArtifactId;
		public long timeLimitedArtifactEndTime;
		public bool newProfile;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "uid", ref uid);
			equipments.Decode(record["equipments"] as Hashtable);
			Hashtable slots = record["artifacts"] as Hashtable;
			if (slots != null)
			{
				artifacts.Clear();
				foreach (DictionaryEntry entry in slots)
				{
					int slot = 0;
					int artifactId = 0;
					if (int.TryParse(entry.Key.ToString(), out slot) && DatabaseTools.UpdateData(slots, entry.Key.ToString(), ref artifactId))
					{
						artifacts[slot] = artifactId;
					}
				}
			}
			Hashtable timeLimited = record["time_limited_artifact"] as Hashtable;
			if (timeLimited != null)
			{
				DatabaseTools.UpdateData(timeLimited, "artifact_id", ref timeLimitedArtifactId);
				DatabaseTools.UpdateData(timeLimited, "end_time", ref timeLimitedArtifactEndTime);
			}
			DatabaseTools.UpdateData(record, "new_profile", ref newProfile);
		}

		/// <summary>
		/// The artifact in that slot, or 0.
		/// </summary>
		public int GetArtifact(int slot)
		{
			int artifactId;
			return artifacts.TryGetValue(slot, out artifactId) ? artifactId : 0;
		}
	}
}
