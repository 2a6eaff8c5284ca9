using System.Collections;

namespace DB
{
	/// <summary>
	/// The player's total of one benefit.
	/// </summary>
	public class LocalBenefitData
	{
		public string id;
		public float total;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "id", ref id);
			DatabaseTools.UpdateData(record, "total", ref total);
		}
	}
}
