using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches the game's connection and is the way to restart the game when it cannot go on: it keeps
/// the Real-User-Monitoring records (events, errors and why the game restarted) and hands a restart
/// to GameEngine, once, until the restart disposes it.
/// </summary>
public class NetWorkDetector
{
	public enum RestartErrorType
	{
		Other = 0,
	}

	/// <summary>
	/// One Real-User-Monitoring record.
	/// </summary>
	public class RUMRecord
	{
		public string eventName;
		public string url;
		public string code;
		public int value1;
		public int value2;
		public int value3;
		public string message;
	}

	static NetWorkDetector _instance;

	List<RUMRecord> _records = new List<RUMRecord>();
	bool _waittingRestart;
	bool _restartReported;

	public static NetWorkDetector Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new NetWorkDetector();
			}
			return _instance;
		}
	}

	public bool IsInitialized { get; private set; }

	public bool HasFocus { get; private set; }

	/// <summary>
	/// True from the moment a restart is asked for until the restart disposes the detector.
	/// </summary>
	public bool WaittingRestart
	{
		get { return _waittingRestart; }
	}

	public List<RUMRecord> RUMRecords
	{
		get { return _records; }
	}

	public void Init()
	{
		IsInitialized = true;
		HasFocus = true;
		_waittingRestart = false;
		_restartReported = false;
	}

	public void OnApplicationFocus(bool focus)
	{
		HasFocus = focus;
	}

	public void SaveRUMData(string eventName, string url, string code, int value1, int value2, int value3)
	{
		RUMRecord record = new RUMRecord();
		record.eventName = eventName;
		record.url = url;
		record.code = code;
		record.value1 = value1;
		record.value2 = value2;
		record.value3 = value3;
		_records.Add(record);
	}

	/// <summary>
	/// True once the cause of the coming restart has been reported.
	/// </summary>
	public bool IsReadyRestart()
	{
		return _restartReported;
	}

	/// <summary>
	/// Reports why the game restarts.
	/// </summary>
	public void SendRestartGameError2RUM(RestartErrorType type, string tag, string message)
	{
		SaveRUMData("RestartGameError", tag, type.ToString(), 0, 0, 0);
		_records[_records.Count - 1].message = message;
		_restartReported = true;
		D.warn("Restart game: {0} {1}", tag, type);
	}

	/// <summary>
	/// Has GameEngine restart the game on its next frame; a second call before that does nothing.
	/// </summary>
	public void RestartGame(bool deepLoad)
	{
		if (_waittingRestart)
		{
			return;
		}
		_waittingRestart = true;
		if (GameEngine.IsAvailable)
		{
			GameEngine.Instance.MarkRestartGame(deepLoad);
		}
	}

	/// <summary>
	/// Drops the detector with its records; the next boot starts a new one.
	/// </summary>
	public void Dispose()
	{
		_records.Clear();
		IsInitialized = false;
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
