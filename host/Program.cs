// The start of the game: it plays the engine's part. It builds the boot scene (the object that holds
// GameEngine and RequestManager, and the black cover camera), registers it as "BootScene" so that a
// restart can load it again, prints the game's log, and runs frames until Application.Quit(): at the
// engine's frame rate, or as fast as it can for the number of frames given as the first argument.
// Everything else is the game's own code.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static partial class Program
{
	public const string BootScene = "BootScene";

	public static int Main(string[] args)
	{
		int frames = -1;
		if (args.Length > 0 && !int.TryParse(args[0], out frames))
		{
			Console.Error.WriteLine("usage: Host [frames]");
			return 2;
		}
		Application.platform = RuntimePlatform.Android;
		Application.logMessageReceived += PrintLog;
		EngineLoop.RegisterScene(BootScene, BuildBootScene);
		RegisterPrefabs();
		Application.LoadLevel(BootScene);
		int run = frames >= 0 ? EngineLoop.Run(frames) : RunInRealTime();
		Console.WriteLine("[Host] {0} frames run", run);
		return 0;
	}

	/// <summary>
	/// Runs frames at the engine's frame rate until Application.Quit().
	/// </summary>
	static int RunInRealTime()
	{
		Stopwatch clock = Stopwatch.StartNew();
		int run = 0;
		while (EngineLoop.Run(1) == 1)
		{
			run++;
			int wait = (int)(run * EngineLoop.FrameStep * 1000f - clock.ElapsedMilliseconds);
			if (wait > 0)
			{
				Thread.Sleep(wait);
			}
		}
		return run;
	}

	/// <summary>
	/// The boot scene: the black cover camera, then the GameEngine object. Its fields are set
	/// before it wakes, as the scene file would set them.
	/// </summary>
	public static void BuildBootScene()
	{
		GameObject cover = new GameObject("BlackCamera");
		cover.AddComponent<Camera>();
		cover.AddComponent<BlackCamera>();

		GameObject engine = new GameObject("GameEngine");
		engine.SetActive(false);
		GameEngine gameEngine = engine.AddComponent<GameEngine>();
		gameEngine.needDeactive = new GameObject[0];
		engine.AddComponent<RequestManager>();
		engine.SetActive(true);
	}

	static void PrintLog(string message, string stackTrace, LogType type)
	{
		Console.WriteLine("[{0}] {1}", type, message);
		if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
		{
			Console.WriteLine(stackTrace);
		}
	}
}
