using System.Collections;

/// <summary>
/// The device's local notifications: they are scheduled while the app is in the background (Start)
/// and cancelled when it comes back (Stop). It also keeps the data of the notification the app was
/// opened from.
/// </summary>
public class NotificationManager
{
	static NotificationManager _instance;

	public static NotificationManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new NotificationManager();
			}
			return _instance;
		}
	}

	public bool IsInitialized { get; private set; }

	/// <summary>
	/// True while notifications are scheduled.
	/// </summary>
	public bool IsScheduled { get; private set; }

	/// <summary>
	/// The data of the notification the app was last opened from (JSON as a Hashtable), or null.
	/// </summary>
	public Hashtable LastNotificationData { get; private set; }

	public void Initialize()
	{
		IsInitialized = true;
		IsScheduled = false;
	}

	public void Start()
	{
		IsScheduled = true;
	}

	public void Stop()
	{
		IsScheduled = false;
	}

	public void OnReviceNotificationData(string data)
	{
		LastNotificationData = Utils.Json2Object(data, false) as Hashtable;
	}
}
