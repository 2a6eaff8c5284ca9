using System;
using System.Collections;
using I2.Loc;

/// <summary>
/// The boot's loading: it logs the player in through the server's Player:loadUserData (the reply's
/// records fill the DB, its uid becomes PlayerData.inst.uid), loads the config tables, brings in
/// the game's texts, and then starts the game.
/// </summary>
public class Preloader
{
	public const string LoginAction = "Player:loadUserData";
	public const string GameLanguageSource = "I2Languages";

	static Preloader _inst;

	public static Preloader inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new Preloader();
			}
			return _inst;
		}
	}

	/// <summary>
	/// Queues the load steps and sets them going; the login reply comes on a later frame.
	/// </summary>
	public void Init()
	{
		LoaderManager loader = LoaderManager.inst;
		loader.Add("login", Login);
		loader.Add("config", LoadConfig);
		loader.Add("language", LoadLanguage);
		loader.Run(OnLoaded);
	}

	void Login(Action<bool> done)
	{
		Hashtable request = new Hashtable();
		request["account_id"] = AccountManager.Instance.AccountId;
		MessageHub.inst.GetPortByAction(LoginAction).SendRequest(request, (ret, data) =>
		{
			Hashtable user = data as Hashtable;
			if (!ret || user == null || user["uid"] == null)
			{
				done(false);
				return;
			}
			PlayerData.inst.uid = Convert.ToInt64(user["uid"]);
			done(true);
		}, true);
	}

	void LoadConfig(Action<bool> done)
	{
		ConfigManager.inst.Init();
		done(true);
	}

	void LoadLanguage(Action<bool> done)
	{
		LocalizationManager.GlobalSources = new string[] { GameLanguageSource };
		done(true);
	}

	void OnLoaded()
	{
		if (_inst != this || !GameEngine.IsAvailable)
		{
			return;
		}
		GameEngine.Instance.resourceLoadOK = true;
		GameEngine.Instance.canStartGame = true;
		GameEngine.Instance.StartGame();
	}

	public void Dispose()
	{
		if (_inst == this)
		{
			_inst = null;
		}
	}
}
