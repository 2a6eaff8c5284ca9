using System;
using UnityEngine;

/// <summary>
/// Base of the tests that run the whole game: the boot scene of the host, booted to its first mode.
/// Each test ends by disposing the game as a restart does.
/// </summary>
public abstract class GameTest : SceneTest
{
	protected GameTest()
	{
		Application.platform = RuntimePlatform.Android;
		EngineLoop.RegisterScene(Program.BootScene, Program.BuildBootScene);
		Program.RegisterPrefabs();
	}

	/// <summary>
	/// Loads the boot scene and runs frames until the game is ready.
	/// </summary>
	protected static GameEngine Boot()
	{
		Application.LoadLevel(Program.BootScene);
		RunUntil(() => GameEngine.IsReady());
		return GameEngine.Instance;
	}

	protected static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
		{
			Frames(1);
		}
		if (!done())
		{
			throw new TimeoutException("the game did not get there in 600 frames");
		}
	}

	public override void Dispose()
	{
		if (GameEngine.Instance != null)
		{
			GameEngine.Instance.RestartGame();
		}
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.systemLanguage = SystemLanguage.English;
		base.Dispose();
	}
}
