using UnityEngine;

/// <summary>
/// The account the game signs in with: the guest account of this device until another is bound.
/// </summary>
public class AccountManager
{
	static AccountManager _instance;

	public static AccountManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AccountManager();
			}
			return _instance;
		}
	}

	public string AccountId { get; private set; }

	public AccountManager()
	{
		AccountId = SystemInfo.deviceUniqueIdentifier;
	}

	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
