using System.Collections;

namespace DB
{
	/// <summary>
	/// The events the server told of, by type.
	/// </summary>
	public class ActivityDB : DBTable<string, ActivityData>
	{
		public override string TableName
		{
			get { return "activity"; }
		}

		protected override string GetKey(Hashtable record)
		{
			string type = string.Empty;
			DatabaseTools.UpdateData(record, "type", ref type);
			return type;
		}

		protected override void Decode(ActivityData data, Hashtable record)
		{
			data.Decode(record);
		}
	}
}
