using System.Collections.Generic;

/// <summary>
/// Routes the game's server messages by action name: one HubPort per action, which sends its
/// requests and receives the server's pushes of that action.
/// </summary>
public class MessageHub
{
	static MessageHub _inst;

	Dictionary<string, HubPort> _ports = new Dictionary<string, HubPort>();

	public static MessageHub inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new MessageHub();
			}
			return _inst;
		}
	}

	public HubPort GetPortByAction(string action)
	{
		HubPort port;
		if (!_ports.TryGetValue(action, out port))
		{
			port = new HubPort(action);
			_ports.Add(action, port);
		}
		return port;
	}

	/// <summary>
	/// Hands a server push to the handlers of its action.
	/// </summary>
	public void OnPush(string action, object data)
	{
		HubPort port;
		if (_ports.TryGetValue(action, out port))
		{
			port.Dispatch(data);
		}
	}

	/// <summary>
	/// The ports are made as their actions are first asked for, so there is nothing to set up.
	/// </summary>
	public void Init()
	{
	}

	/// <summary>
	/// Drops every port with its push handlers; the next inst starts empty.
	/// </summary>
	public void Dispose()
	{
		_ports.Clear();
		if (_inst == this)
		{
			_inst = null;
		}
	}
}
