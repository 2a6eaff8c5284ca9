using System.Collections;

namespace DB
{
	/// <summary>
	/// The talents the player's knight has learned, by talent id.
	/// </summary>
	public class DragonKnightTalentDB : DBTable<int, DragonKnightTalentData>
	{
		public override string TableName
		{
			get { return "dragon_knight_talent"; }
		}

		protected override int GetKey(Hashtable record)
		{
			int talentId = 0;
			DatabaseTools.UpdateData(record, "talent_id", ref talentId);
			return talentId;
		}

		protected override void Decode(DragonKnightTalentData data, Hashtable record)
		{
			DatabaseTools.UpdateData(record, "talent_id", ref data.talentId);
		}

		/// <summary>
		/// How many learned talents belong to the tree (1 warrior, 2 knight, 3 mage).
		/// </summary>
		public int GetTalentTreeTalentCount(int tree)
		{
			int count = 0;
			foreach (DragonKnightTalentData data in datas.Values)
			{
				DragonKnightTalentInfo info = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(data.talentId);
				if (info != null && info.tree == tree)
				{
					count++;
				}
			}
			return count;
		}
	}
}
