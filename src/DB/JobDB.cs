using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// The player's timed jobs ("job" records: job_id, event as a JobEvent name, start_time and
	/// end_time in server seconds, data); a new record starts its job in JobManager, a removed one
	/// ends it.
	/// </summary>
	public class JobDB : DBTable<long, Job>
	{
		public override string TableName
		{
			get { return "job"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long id = 0;
			DatabaseTools.UpdateData(record, "job_id", ref id);
			return id;
		}

		protected override void Decode(Job job, Hashtable record)
		{
			long id = job.GetId();
			string eventName = job.GetJobEvent().ToString();
			int start = job.StartTime();
			int end = job.EndTime();
			DatabaseTools.UpdateData(record, "job_id", ref id);
			DatabaseTools.UpdateData(record, "event", ref eventName);
			DatabaseTools.UpdateData(record, "start_time", ref start);
			DatabaseTools.UpdateData(record, "end_time", ref end);
			job.Reset((JobEvent)Enum.Parse(typeof(JobEvent), eventName), start, end, job.OnFinished, id);
			if (record.ContainsKey("data"))
			{
				job.Data = record["data"];
			}
		}

		protected override void OnCreated(long key, Job job)
		{
			JobManager.Instance.AddJob(job);
		}

		protected override void OnRemoved(long key, Job job)
		{
			JobManager.Instance.RemoveJob(key);
		}
	}
}
