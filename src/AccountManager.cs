using System;
using Funplus;
using UnityEngine;

/// <summary>
/// The player's account: the account signed in to the platform's sign-in service, which the game
/// logs in to its server with, and the social accounts bound to it.
/// </summary>
public class AccountManager
{
	static AccountManager _instance;

	public event Action OnBindAccountSuccess;
	public event Action OnUnBindAccountSuccess;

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

	/// <summary>
	/// True while no social account is bound: the account lives on this device only.
	/// </summary>
	public bool IsNotBindAccount
	{
		get { return !FunplusAccount.Instance.HasBoundAccount; }
	}

	public bool IsBind(FunplusAccountType type)
	{
		return FunplusAccount.Instance.IsBound(type);
	}

	public void BindAccount(FunplusAccountType type)
	{
		FunplusAccount.Instance.BindAccount(type, ok =>
		{
			if (ok && OnBindAccountSuccess != null)
			{
				OnBindAccountSuccess();
			}
		});
	}

	public void UnBindAccount(FunplusAccountType type)
	{
		FunplusAccount.Instance.UnbindAccount(type, ok =>
		{
			if (ok && OnUnBindAccountSuccess != null)
			{
				OnUnBindAccountSuccess();
			}
		});
	}

	/// <summary>
	/// Signs in with that social account and restarts the game, which logs in with the new account.
	/// </summary>
	public void SwitchAccount(FunplusAccountType type)
	{
		FunplusAccount.Instance.SwitchAccount(type, (ok, accountId) =>
		{
			if (ok)
			{
				GameEngine.Instance.MarkRestartGame();
			}
		});
	}

	/// <summary>
	/// VK is offered on Russian devices.
	/// </summary>
	public bool CanShowVK()
	{
		return Application.systemLanguage == SystemLanguage.Russian;
	}

	/// <summary>
	/// WeChat is offered on Chinese devices.
	/// </summary>
	public bool CanShowWechat()
	{
		return Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified;
	}

	/// <summary>
	/// The help center with the account FAQs.
	/// </summary>
	public void ShowFASQs()
	{
		FunplusAccount.Instance.ShowHelpCenter();
	}

	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
