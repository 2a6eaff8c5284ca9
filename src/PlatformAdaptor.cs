using UnityEngine;

/// <summary>
/// Tells the platform side of the app where the game's life stands. The app's start also starts the
/// log pipeline, which keeps the session's log in memory for LogConsole; the app's quit ends it.
/// The platform SDK is told the device language at the app's start and the player's game language
/// at the game's start.
/// </summary>
public static class PlatformAdaptor
{
	public static void NotifyApplicationStart()
	{
		if (!LogPipeline.IsConsoleMode)
		{
			LogPipeline.Startup(LogPipeline.LogTarget.Console);
		}
		Debug.Log("[Platform] application start");
		LanguageSDK.Instance.SetBiLanguage();
	}

	public static void NotifyGameStart()
	{
		Debug.Log("[Platform] game start");
		LanguageSDK.Instance.SetBiLanguage(true);
	}

	public static void NotifyGameRestart()
	{
		Debug.Log("[Platform] game restart");
	}

	public static void NotifyApplicationQuit()
	{
		Debug.Log("[Platform] application quit");
		LogPipeline.Terminate();
	}
}
