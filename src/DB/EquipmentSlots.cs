using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The equipment worn by a hero or a dragon knight: the inventory item id in each slot (see
	/// HeroItemType); 0 is an empty slot.
	/// </summary>
	public class EquipmentSlots
	{
		readonly Dictionary<int, int> m_Slots = new Dictionary<int, int>();

		/// <summary>
		/// Takes the record's {"slot": item id} map.
		/// </summary>
		public void Decode(Hashtable slots)
		{
			if (slots == null)
			{
				return;
			}
			m_Slots.Clear();
			foreach (DictionaryEntry entry in slots)
			{
				int slot = 0;
				int itemId = 0;
				if (int.TryParse(entry.Key.ToString(), out slot) && DatabaseTools.UpdateData(slots, entry.Key.ToString(), ref itemId))
				{
					m_Slots[slot] = itemId;
				}
			}
		}

		public int GetSlotEquipID(int slot)
		{
			int itemId;
			return m_Slots.TryGetValue(slot, out itemId) ? itemId : 0;
		}

		/// <summary>
		/// The item ids worn, by slot order.
		/// </summary>
		public List<int> GetAllEquipments()
		{
			List<int> slots = new List<int>(m_Slots.Keys);
			slots.Sort();
			List<int> items = new List<int>();
			foreach (int slot in slots)
			{
				if (m_Slots[slot] != 0)
				{
					items.Add(m_Slots[slot]);
				}
			}
			return items;
		}
	}
}
