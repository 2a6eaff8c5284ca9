/*
 * Covers boot and the engine's lifetime, from the first login to restarts and quitting. Most tests
 * call Boot, which returns the running engine, then run frames and check game mode, the scene, the
 * server's received requests and logged errors. The language test loads the boot scene itself
 * instead, so it can look at the SDK after the first frame and again once the engine is ready.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootLogsInAndEntersTheCity()
	{
		GameEngine engine = Boot();
		Assert.Equal(GameEngine.GameMode.CityMode, engine.CurrentGameMode);
		Assert.Equal(10001, PlayerData.inst.uid);
		Assert.Equal("Aldric", PlayerData.inst.userData.userName);
		Assert.Contains("Player:loadUserData", GameServer.Instance.Received.Select(r => r.Key));
		Assert.NotNull(ConfigManager.inst.DB_Building.GetData("farm", 1));
		Assert.NotNull(GameObject.Find("UIManager"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void BootReportsTheDeviceLanguageAndThenThePlayersToThePlatform()
	{
		GameServer.Instance.Record("user", "uid", 10001)["language"] = "de";
		// Device French and player German differ, so each stage shows which source the SDK took.
		Application.systemLanguage = SystemLanguage.French;
		Application.LoadLevel(Program.BootScene);
		Frames(1);
		Assert.Equal(Ixnelix.IxnelixLanguage.French, Ixnelix.IxnelixSdk.Instance.GameLanguage);
		RunUntil(() => GameEngine.IsReady());
		Assert.Equal(Ixnelix.IxnelixLanguage.German, Ixnelix.IxnelixSdk.Instance.GameLanguage);
	}

	[Fact]
	public void PendingWorldTeleportStartsOnTheWorldMap()
	{
		JObject city = GameServer.Instance.Record("city", "uid", 10001);
		// The city record's clear-away trigger makes the engine move to the world map after boot.
		city["trigger_clear_away"] = true;
		city["clear_away"] = 4;
		Boot();
		RunUntil(() => GameEngine.Instance.CurrentGameMode == GameEngine.GameMode.PVPMode);
		Assert.True(PVPSystem.inst.gameObject.activeSelf);
	}

	[Fact]
	public void WorldMapShowsTheBlocksAroundTheCityAndHidesAgain()
	{
		GameEngine engine = Boot();
		engine.CurrentGameMode = GameEngine.GameMode.PVPMode;
		Frames(10);
		Assert.True(PVPSystem.inst.gameObject.activeSelf);
		JObject request = GameServer.Instance.Received.Last(r => r.Key == "Map:enterKingdomBlock").Value;
		// Nine blocks are requested when the world map opens around the city.
		Assert.Equal(9, ((JArray)request["enter"]).Count);
		TileData farm = PVPMapData.Instance.GetTileAt(1, 646, 1284);
		Assert.Equal(TileType.Resource1, farm.TileType);
		Assert.NotNull(farm.TileView);
		// The city's own tile is owned by the logged-in uid.
		Assert.Equal(10001, PVPMapData.Instance.GetTileAt(PlayerData.inst.CityData.Location).OwnerID);

		engine.CurrentGameMode = GameEngine.GameMode.CityMode;
		Frames(2);
		Assert.False(PVPSystem.inst.gameObject.activeSelf);
	}

	[Fact]
	public void RestartDisposesAndBootsAgain()
	{
		GameEngine first = Boot();
		first.MarkRestartGame();
		Frames(1);
		// Unity's bool conversion of a destroyed object is false, so this checks that the first
		// engine is gone.
		Assert.False(first);
		// The restart loads the boot scene itself.
		RunUntil(() => GameEngine.IsReady());
		GameEngine second = GameEngine.Instance;
		Assert.NotSame(first, second);
		Assert.Equal(GameEngine.GameMode.CityMode, second.CurrentGameMode);
		// Exactly one engine exists after the restart.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameEngine>());
		Assert.Empty(Errors);
	}

	[Fact]
	public void BootSceneLoadedAgainKeepsTheRunningEngineAndLogsInOnce()
	{
		Boot();
		Application.LoadLevel(Program.BootScene);
		Frames(5);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameEngine>());
		// A second load of the boot scene logs in no second time.
		Assert.Single(GameServer.Instance.Received, r => r.Key == "Player:loadUserData");
	}

	[Fact]
	public void BackKeyAsksToQuitAndConfirmQuits()
	{
		Boot();
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		DoubleButtonPopup popup = UnityEngine.Object.FindObjectOfType<DoubleButtonPopup>();
		Assert.Equal(I2.Loc.ScriptLocalization.Get("exit_game_title"), popup.titleLabel.text);
		popup.rightButton.Click();
		// Confirming hides the popup before the application quits.
		Assert.False(popup.gameObject.activeInHierarchy);
		// The application quits: no frame runs any more.
		Assert.Equal(0, EngineLoop.Run(5));
	}

	[Fact]
	public void LoggedExceptionGoesToThePipelineAndRestarts()
	{
		GameEngine first = Boot();
		Debug.LogException(new InvalidOperationException("boom"));
		// The engine hands on one queued log message a frame.
		RunUntil(() => LogPipeline.logs.Exists(item => item.type == LogType.Exception && item.logString.Contains("boom")));
		// Then the engine restarts: the first instance is destroyed and a new one becomes ready.
		RunUntil(() => !first);
		RunUntil(() => GameEngine.IsReady());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameEngine>());
	}
}
