using Funplus;

/// <summary>
/// The player's account: the account signed in to the platform's sign-in service, which the game
/// logs in to its server with.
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

	public string AccountId
	{
		get { return FunplusAccount.Instance.Fpid; }
	}

	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
