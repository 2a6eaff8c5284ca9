/// <summary>
/// What JobManager hands out for a job: true while the job runs.
/// </summary>
public class JobHandle
{
	public readonly Job job;

	public JobHandle(Job job)
	{
		this.job = job;
	}

	public object Data
	{
		get { return job.Data; }
	}

	public long GetJobID()
	{
		return job.GetId();
	}

	public JobEvent GetJobEvent()
	{
		return job.GetJobEvent();
	}

	public static implicit operator bool(JobHandle handle)
	{
		return !ReferenceEquals(handle, null) && !handle.job.IsFinished();
	}
}
