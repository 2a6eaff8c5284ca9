/*
 * Keeps each player's benefit counters keyed by uid, each record decoded by UserBenefitParamData;
 * no events are raised.
 */
using System.Collections;

namespace DB
{
	/// <summary>
	/// The players' benefit counters, by uid.
	/// </summary>
	public class UserBenefitParamDB : DBTable<long, UserBenefitParamData>
	{
		public override string TableName
		{
			get { return "user_benefit_param"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long uid = 0;
			// The key stays 0 unless the record's uid field sets it.
			DatabaseTools.UpdateData(record, "uid", ref uid);
			return uid;
		}

		protected override void Decode(UserBenefitParamData data, Hashtable record)
		{
			data.Decode(record);
		}
	}
}
