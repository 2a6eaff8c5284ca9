using System;
using System.Collections.Generic;

/// <summary>
/// The timed jobs under way (building, training, research ...), by id, as the "job" records bring
/// them. Each second the jobs that have ended are dropped; OnJobCreated and OnJobRemove tell of a
/// job coming and going. A restart drops them with the instance.
/// </summary>
public class JobManager
{
	static JobManager _instance;

	Dictionary<long, JobHandle> _jobs = new Dictionary<long, JobHandle>();
	bool _ticking;

	public event Action<long> OnJobCreated;
	public event Action<long> OnJobRemove;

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
		if (_ticking && Oscillator.IsAvailable)
		{
			Oscillator.Instance.secondEvent -= OnSecond;
		}
		foreach (JobHandle handle in _jobs.Values)
		{
			handle.job.Dispose();
		}
		_jobs.Clear();
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void AddJob(Job job)
	{
		long id = job.GetId();
		if (_jobs.ContainsKey(id))
		{
			return;
		}
		if (!_ticking)
		{
			Oscillator.Instance.secondEvent += OnSecond;
			_ticking = true;
		}
		_jobs.Add(id, new JobHandle(job));
		if (OnJobCreated != null)
		{
			OnJobCreated(id);
		}
	}

	public void RemoveJob(long id)
	{
		if (_jobs.Remove(id) && OnJobRemove != null)
		{
			OnJobRemove(id);
		}
	}

	public Dictionary<long, JobHandle> GetJobDict()
	{
		return _jobs;
	}

	public JobHandle GetJob(long id)
	{
		JobHandle handle;
		return _jobs.TryGetValue(id, out handle) ? handle : null;
	}

	/// <summary>
	/// The job while it runs; null once it has ended or when there is none.
	/// </summary>
	public Job GetUnfinishedJob(long id)
	{
		JobHandle handle = GetJob(id);
		return handle ? handle.job : null;
	}

	/// <summary>
	/// The first job of the kind, or null.
	/// </summary>
	public JobHandle GetSingleJobByClass(JobEvent jobEvent)
	{
		foreach (JobHandle handle in _jobs.Values)
		{
			if (handle.GetJobEvent() == jobEvent)
			{
				return handle;
			}
		}
		return null;
	}

	void OnSecond(int serverTime)
	{
		foreach (long id in new List<long>(_jobs.Keys))
		{
			if (_jobs[id].job.IsFinished())
			{
				RemoveJob(id);
			}
		}
	}
}
