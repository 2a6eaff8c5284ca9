using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// A player's dragon knight: its own benefit totals, by property id.
	/// </summary>
	public class DragonKnightData
	{
		public long uid;
		public Dictionary<string, float> benefits = new Dictionary<string, float>();

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "uid", ref uid);
			Hashtable values = record["benefits"] as Hashtable;
			if (values != null)
			{
				benefits.Clear();
				foreach (DictionaryEntry entry in values)
				{
					float value = 0;
					DatabaseTools.UpdateData(values, entry.Key.ToString(), ref value);
					benefits[entry.Key.ToString()] = value;
				}
			}
			equipments.Decode(record["equipments"] as Hashtable);
		}

		public float GetBenefitValue(string propertyId)
		{
			float value;
			return benefits.TryGetValue(propertyId, out value) ? value : 0f;
		}

		public EquipmentSlots equipments = new EquipmentSlots();
	}
}
