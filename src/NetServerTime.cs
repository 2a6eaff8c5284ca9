using System;
using UnityEngine;

/// <summary>
/// The server's clock: the last time the server told, moved on by the time played since then.
/// Until the server tells it, the device's clock stands in.
/// </summary>
public class NetServerTime
{
	static NetServerTime _inst;

	double _serverTime = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	float _syncedAt = Time.realtimeSinceStartup;

	public static NetServerTime inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new NetServerTime();
			}
			return _inst;
		}
	}

	public void SetServerTime(double unixSeconds)
	{
		_serverTime = unixSeconds;
		_syncedAt = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Server time in seconds, with its fraction.
	/// </summary>
	public double UpdateTime
	{
		get { return _serverTime + (Time.realtimeSinceStartup - _syncedAt); }
	}

	public int ServerTimestamp
	{
		get { return (int)UpdateTime; }
	}
}
