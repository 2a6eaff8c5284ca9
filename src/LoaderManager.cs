using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boot's load queue: named steps run one after another, each telling when it is done (a step
/// may wait for the server). Each finished step moves SplashDataConfig.CurrentLoadStep on; when the
/// last is done the queue calls back. A failed step stops the queue.
/// </summary>
public class LoaderManager
{
	public delegate void LoadStep(Action<bool> done);

	class Entry
	{
		public string name;
		public LoadStep step;
	}

	static LoaderManager _inst;

	Queue<Entry> _queue = new Queue<Entry>();
	Action _onFinished;

	public static LoaderManager inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new LoaderManager();
			}
			return _inst;
		}
	}

	public bool IsRunning { get; private set; }

	public bool IsFailed { get; private set; }

	/// <summary>
	/// The name of the step that runs, or null.
	/// </summary>
	public string CurrentStep { get; private set; }

	public void Init()
	{
		_queue.Clear();
		_onFinished = null;
		IsRunning = false;
		IsFailed = false;
		CurrentStep = null;
		SplashDataConfig.LoadStepCount = 0;
	}

	public void Add(string name, LoadStep step)
	{
		Entry entry = new Entry();
		entry.name = name;
		entry.step = step;
		_queue.Enqueue(entry);
		SplashDataConfig.LoadStepCount++;
	}

	/// <summary>
	/// Runs the queued steps; onFinished is called when the last one is done.
	/// </summary>
	public void Run(Action onFinished)
	{
		_onFinished = onFinished;
		IsRunning = true;
		IsFailed = false;
		Next();
	}

	void Next()
	{
		if (_queue.Count == 0)
		{
			IsRunning = false;
			CurrentStep = null;
			Action onFinished = _onFinished;
			_onFinished = null;
			if (onFinished != null)
			{
				onFinished();
			}
			return;
		}
		Entry entry = _queue.Dequeue();
		CurrentStep = entry.name;
		Debug.Log(string.Format("Loading {0} ({1}/{2})", entry.name, SplashDataConfig.CurrentLoadStep + 1,
			SplashDataConfig.LoadStepCount));
		bool answered = false;
		entry.step(ok =>
		{
			if (answered || _inst != this || !IsRunning)
			{
				return;
			}
			answered = true;
			if (ok)
			{
				SplashDataConfig.CurrentLoadStep++;
				Next();
			}
			else
			{
				IsRunning = false;
				IsFailed = true;
				D.error("Loading {0} failed", entry.name);
			}
		});
	}

	/// <summary>
	/// Drops the queue; a step that answers later is ignored.
	/// </summary>
	public void Dispose()
	{
		_queue.Clear();
		_onFinished = null;
		IsRunning = false;
		if (_inst == this)
		{
			_inst = null;
		}
	}
}
