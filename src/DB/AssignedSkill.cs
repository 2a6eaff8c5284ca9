using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The talent skills in the battle slots 1 to 3, by slot; an empty slot has no entry.
	/// </summary>
	public class AssignedSkill
	{
		public Dictionary<int, int> talentSkills = new Dictionary<int, int>();

		/// <summary>
		/// Takes the record's {"slot": talent id} map.
		/// </summary>
		public void Decode(Hashtable skills)
		{
			if (skills == null)
			{
				return;
			}
			talentSkills.Clear();
			foreach (DictionaryEntry entry in skills)
			{
				int slot = 0;
				int talentId = 0;
				if (int.TryParse(entry.Key.ToString(), out slot) && DatabaseTools.UpdateData(skills, entry.Key.ToString(), ref talentId) && talentId > 0)
				{
					talentSkills[slot] = talentId;
				}
			}
		}

		/// <summary>
		/// The talent in the slot; 0 when it is empty.
		/// </summary>
		public int GetTalentSkill(int slot)
		{
			int talentId;
			return talentSkills.TryGetValue(slot, out talentId) ? talentId : 0;
		}
	}
}
