using System.Collections;

namespace DB
{
	/// <summary>
	/// The player's benefit totals, by benefit id. A benefit the player has none of totals 0.
	/// </summary>
	public class LocalBenefitDB : DBTable<string, LocalBenefitData>
	{
		public override string TableName
		{
			get { return "local_benefit"; }
		}

		protected override string GetKey(Hashtable record)
		{
			string id = null;
			DatabaseTools.UpdateData(record, "id", ref id);
			return id;
		}

		protected override void Decode(LocalBenefitData data, Hashtable record)
		{
			data.Decode(record);
		}

		/// <summary>
		/// The benefit id that a short key (as battle reports name boosts) stands for.
		/// </summary>
		public string GetLongID(string shortKey)
		{
			return ConfigManager.inst.DB_Properties.GetIDByShortKey(shortKey);
		}

		public new LocalBenefitData Get(string id)
		{
			LocalBenefitData data = base.Get(id);
			if (data == null)
			{
				data = new LocalBenefitData();
				data.id = id;
			}
			return data;
		}
	}
}
