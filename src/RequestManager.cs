using System;
using System.Collections;
using System.Collections.Generic;
using DB;
using UnityEngine;

/// <summary>
/// The connection to the game's server. A request goes to the server when it is sent; its reply
/// is handled on the next frame: the server's clock, the records for the DB, then the callback
/// with (ret, data), or (false, the error with its "errno") when the server refused. Server pushes
/// are handled the same way and handed to MessageHub.
/// </summary>
public class RequestManager : MonoBehaviour
{
	static RequestManager _inst;

	class Request
	{
		public int frame;
		public string reply;
		public Action<bool, object> callback;
	}

	List<Request> _waiting = new List<Request>();

	public static RequestManager inst
	{
		get
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("RequestManager");
				DontDestroyOnLoad(go);
				go.AddComponent<RequestManager>();
			}
			return _inst;
		}
	}

	void Awake()
	{
		if (_inst == null)
		{
			_inst = this;
		}
	}

	void OnDestroy()
	{
		if (_inst == this)
		{
			_inst = null;
		}
	}

	public void SendRequest(string action, Hashtable data, Action<bool, object> callback, bool blockScreen)
	{
		Request request = new Request();
		request.frame = Time.frameCount;
		request.reply = GameServer.Instance.Send(action, data);
		request.callback = callback;
		_waiting.Add(request);
	}

	void Update()
	{
		foreach (Request request in _waiting.ToArray())
		{
			if (request.frame < Time.frameCount)
			{
				_waiting.Remove(request);
				Receive(request.reply, request.callback);
			}
		}
		foreach (string push in GameServer.Instance.TakePushes())
		{
			Hashtable message = Receive(push, null);
			if (message != null)
			{
				MessageHub.inst.OnPush(message["action"] as string, message["data"]);
			}
		}
	}

	static Hashtable Receive(string text, Action<bool, object> callback)
	{
		Hashtable reply = Utils.Json2Object(text, false) as Hashtable;
		if (reply == null)
		{
			D.error("Bad server reply: {0}", text);
			return null;
		}
		if (reply["time"] != null)
		{
			NetServerTime.inst.SetServerTime(Convert.ToDouble(reply["time"]));
		}
		DBManager.inst.UpdateDatas(reply["db"] as Hashtable, reply["db_remove"] as Hashtable);
		bool ret = reply["ret"] is bool && (bool)reply["ret"];
		if (callback != null)
		{
			try
			{
				callback(ret, ret ? reply["data"] : reply);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
		return reply;
	}

	/// <summary>
	/// Drops the replies not yet handled: their callbacks belong to the game that is being torn down.
	/// </summary>
	public void Dispose()
	{
		_waiting.Clear();
	}
}
