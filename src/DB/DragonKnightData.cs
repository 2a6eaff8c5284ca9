using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// A player's dragon knight: its level, name, look, dungeon stamina (spirit), attributes and its
	/// own benefit totals, by their properties' short keys.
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
			DatabaseTools.UpdateData(record, "level", ref Level);
			DatabaseTools.UpdateData(record, "spirit", ref Spirit);
			DatabaseTools.UpdateData(record, "name", ref Name);
			int gender = (int)Gender;
			DatabaseTools.UpdateData(record, "gender", ref gender);
			Gender = (DragonKnightGender)gender;
			Hashtable attributes = record["attributes"] as Hashtable;
			if (attributes != null)
			{
				foreach (DictionaryEntry entry in attributes)
				{
					int value = 0;
					DatabaseTools.UpdateData(attributes, entry.Key.ToString(), ref value);
					m_Attributes[entry.Key.ToString()] = value;
				}
			}
		}

		public float GetBenefitValue(string propertyId)
		{
			PropertyDefinition property = ConfigManager.inst.DB_Properties[propertyId];
			float value;
			return property != null && benefits.TryGetValue(property.ShortKey, out value) ? value : 0f;
		}

		public EquipmentSlots equipments = new EquipmentSlots();

		public int Level;
		public int Spirit;
		public string Name;
		public DragonKnightGender Gender;

		Dictionary<string, int> m_Attributes = new Dictionary<string, int>();

		public long UserId
		{
			get { return uid; }
		}

		public Dictionary<string, float> Benefits
		{
			get { return benefits; }
		}

		/// <summary>
		/// The attribute's value as the record gives it (its "attributes" by type name); 0 when not
		/// given.
		/// </summary>
		public int GetAttibute(DragonKnightAttibute.Type type)
		{
			int value;
			return m_Attributes.TryGetValue(type.ToString(), out value) ? value : 0;
		}

		/// <summary>
		/// The base value plus the knight's benefit of the property, run through the calc formula with
		/// the knight's benefits.
		/// </summary>
		public int GetFinalData(string propertyId, int baseValue, string calcId)
		{
			return (int)AttributeCalcHelper.Instance.GetFinalData(baseValue + (int)GetBenefitValue(propertyId), calcId, benefits);
		}
	}
}
