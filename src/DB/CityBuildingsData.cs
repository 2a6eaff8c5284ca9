using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The highest level of each building type of a city (record "buildings": type to level).
	/// </summary>
	public class CityBuildingsData
	{
		private Dictionary<string, int> m_Levels = new Dictionary<string, int>();

		public int level_stronghold
		{
			get { return GetLevel("stronghold"); }
		}

		/// <summary>
		/// The level of the type's highest building; 0 when the city has none.
		/// </summary>
		public int GetLevel(string buildingType)
		{
			int level;
			return m_Levels.TryGetValue(buildingType, out level) ? level : 0;
		}

		public void Decode(Hashtable record)
		{
			if (record == null)
			{
				return;
			}
			m_Levels.Clear();
			foreach (DictionaryEntry entry in record)
			{
				int level = 0;
				DatabaseTools.UpdateData(record, entry.Key.ToString(), ref level);
				m_Levels[entry.Key.ToString()] = level;
			}
		}
	}
}
