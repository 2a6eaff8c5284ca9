using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The server action of one name: requests sent under it, and handlers of its pushes.
/// </summary>
public class HubPort
{
	List<Action<object>> _handlers = new List<Action<object>>();

	public string Action { get; private set; }

	public HubPort(string action)
	{
		Action = action;
	}

	/// <summary>
	/// Sends the request; the callback gets (ret, data) on a later frame, after the reply's records
	/// are in the DB.
	/// </summary>
	public void SendRequest(Hashtable data, Action<bool, object> callback, bool blockScreen = false)
	{
		RequestManager.inst.SendRequest(Action, data, callback, blockScreen);
	}

	/// <summary>
	/// Sends a loading request, as SendRequest does.
	/// </summary>
	public void SendLoader(Hashtable data, Action<bool, object> callback, bool autoRetry, bool useStack)
	{
		RequestManager.inst.SendRequest(Action, data, callback, false);
	}

	public void AddEvent(Action<object> handler)
	{
		_handlers.Add(handler);
	}

	public void RemoveEvent(Action<object> handler)
	{
		_handlers.Remove(handler);
	}

	public void Dispatch(object data)
	{
		foreach (Action<object> handler in _handlers.ToArray())
		{
			try
			{
				handler(data);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
