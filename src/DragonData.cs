/*
 * Decodes a dragon's record into its uid and its benefit tables, one per use, and sums one benefit
 * over all uses. Decode replaces the tables only when the record holds a "benefits" Hashtable.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A player's dragon: the benefits it gives, per use ("attack", "defend", "gather",
/// "attack_monster"), by benefit internal id.
/// </summary>
public class DragonData
{
	public class DragonBenfitsInfo
	{
		public Dictionary<string, Dictionary<int, float>> datas = new Dictionary<string, Dictionary<int, float>>();

		/// <summary>
		/// The benefit over every use.
		/// </summary>
		public float GetBenefit(int benefitId)
		{
			float total = 0f;
			foreach (Dictionary<int, float> table in datas.Values)
			{
				float value;
				// A use without the benefit adds nothing; for example, attack 0.1 and defend 0.2
				// for id 5 give 0.3.
				if (table.TryGetValue(benefitId, out value))
				{
					total += value;
				}
			}
			return total;
		}
	}

	public long uid;
	public DragonBenfitsInfo benefits = new DragonBenfitsInfo();

	public void Decode(Hashtable record)
	{
		DatabaseTools.UpdateData(record, "uid", ref uid);
		Hashtable uses = record["benefits"] as Hashtable;
		if (uses == null)
		{
			// Without "benefits", the previous tables stay as they were.
			return;
		}
		benefits.datas.Clear();
		foreach (DictionaryEntry use in uses)
		{
			Dictionary<int, float> table = new Dictionary<int, float>();
			Hashtable values = use.Value as Hashtable;
			// A use whose value is not a Hashtable still gets an empty table.
			if (values != null)
			{
				foreach (DictionaryEntry entry in values)
				{
					float value = 0f;
					DatabaseTools.UpdateData(values, entry.Key.ToString(), ref value);
					// Each key must parse as an int; otherwise int.Parse throws and the tables
					// stay partly rebuilt.
					table[int.Parse(entry.Key.ToString())] = value;
				}
			}
			benefits.datas[use.Key.ToString()] = table;
		}
	}
}
