using System.Collections;

namespace DB
{
	/// <summary>
	/// The spells of the player's alliance temple, by magic id.
	/// </summary>
	public class AllianceMagicDB : DBTable<long, AllianceMagicData>
	{
		public override string TableName
		{
			get { return "alliance_magic"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long magicId = 0;
			DatabaseTools.UpdateData(record, "magic_id", ref magicId);
			return magicId;
		}

		protected override void Decode(AllianceMagicData data, Hashtable record)
		{
			data.Decode(record);
		}

		/// <summary>
		/// The spell the members are charging, or null.
		/// </summary>
		public AllianceMagicData GetCurrentPowerUpSkill()
		{
			foreach (AllianceMagicData magic in datas.Values)
			{
				if (magic.state == "powerUp")
				{
					return magic;
				}
			}
			return null;
		}
	}
}
