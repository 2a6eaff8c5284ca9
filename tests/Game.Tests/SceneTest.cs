using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from a cleared scene and collects the errors the game logs.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly List<string> Errors = new List<string>();

	protected SceneTest()
	{
		EngineLoop.Reset();
		DB.DBManager.Dispose();
		GameServer.Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServerState.json")));
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string message, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception)
		{
			Errors.Add(message);
		}
	}

	protected static void Frames(int count)
	{
		EngineLoop.Run(count);
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
	}
}
