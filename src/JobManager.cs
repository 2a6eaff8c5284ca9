using System.Collections.Generic;

/// <summary>
/// The timed jobs under way (building, training, research ...), by id. No script of the build
/// starts one yet; a restart drops them with the instance.
/// </summary>
public class JobManager
{
	static JobManager _instance;

	Dictionary<long, Job> _jobs = new Dictionary<long, Job>();

	public static JobManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new JobManager();
			}
			return _instance;
		}
	}

	public void Dispose()
	{
		foreach (Job job in _jobs.Values)
		{
			job.Dispose();
		}
		_jobs.Clear();
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
