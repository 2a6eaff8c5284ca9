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
			DatabaseTools.UpdateData(record, "level", ref level);
			DatabaseTools.UpdateData(record, "xp", ref xp);
			DatabaseTools.UpdateData(record, "spirit", ref spirit);
			DatabaseTools.UpdateData(record, "spirit_recover_time", ref spirit_recover_time);
			DatabaseTools.UpdateData(record, "skill_points", ref skill_points);
			DatabaseTools.UpdateData(record, "equip_switch_index", ref EquipSwitchIndex);
		}

		/// <summary>
		/// The artifact in that slot, or 0.
		/// </summary>
		public int GetArtifact(int slot)
		{
			int artifactId;
			return artifacts.TryGetValue(slot, out artifactId) ? artifactId : 0;
		}

		public int level;
		public int xp;
		public int spirit;

		/// <summary>
		/// When the stamina is full again (server seconds).
		/// </summary>
		public long spirit_recover_time;
		public int skill_points;

		/// <summary>
		/// The equipment set worn, numbered from 1.
		/// </summary>
		public int EquipSwitchIndex;

		/// <summary>
		/// The artifact ids by slot.
		/// </summary>
		public Dictionary<int, int> Artifacts
		{
			get { return artifacts; }
		}
	}
}
