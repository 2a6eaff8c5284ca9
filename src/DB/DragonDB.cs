/*
 * Stores dragon records keyed by owner uid; a later record with the same uid updates that entry in
 * place, and no change events are raised.
 */
using System.Collections;

namespace DB
{
	/// <summary>
	/// The dragons, by owner uid.
	/// </summary>
	public class DragonDB : DBTable<long, DragonData>
	{
		public override string TableName
		{
			get { return "dragon"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long uid = 0;
			DatabaseTools.UpdateData(record, "uid", ref uid);
			return uid;
		}

		protected override void Decode(DragonData data, Hashtable record)
		{
			data.Decode(record);
		}
	}
}
