using System.Collections;

namespace DB
{
	/// <summary>
	/// A player's counters that benefits depend on.
	/// </summary>
	public class UserBenefitParamData
	{
		public long uid;
		public int KingdomTrainLeft;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "uid", ref uid);
			DatabaseTools.UpdateData(record, "kingdom_train_left", ref KingdomTrainLeft);
		}
	}
}
