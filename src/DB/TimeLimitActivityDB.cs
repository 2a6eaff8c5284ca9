using System.Collections;

namespace DB
{
	/// <summary>
	/// The timed events played in rounds, by activity id. A record moving to another round starts
	/// a new round; a removed record is an event that ended. ActivityManager tells its listeners.
	/// </summary>
	public class TimeLimitActivityDB : DBTable<int, RoundActivityData>
	{
		public override string TableName
		{
			get { return "time_limit_activity"; }
		}

		protected override int GetKey(Hashtable record)
		{
			int id = 0;
			DatabaseTools.UpdateData(record, "activity_id", ref id);
			return id;
		}

		protected override void Decode(RoundActivityData data, Hashtable record)
		{
			int round = data.CurrentRound.index;
			data.Decode(record);
			if (round > 0 && round != data.CurrentRound.index)
			{
				ActivityManager.Intance.TimeLimitActivityChanged(false);
			}
		}

		protected override void OnRemoved(int key, RoundActivityData data)
		{
			ActivityManager.Intance.TimeLimitActivityChanged(true);
		}
	}
}
