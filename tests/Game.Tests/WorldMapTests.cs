/*
 * Checks the world map end to end against a fake game server seeded with one fixed world. Each
 * test first copies the World tables into GameServer's state, boots into PVP mode and waits for
 * the map. It then drives the game as a player would: it moves the centre, sends taps to the tile
 * camera, clicks circle buttons, or pushes server updates and removals. Assertions read the
 * requests the server received, the tiles in PVPMapData, dialogs, popups and toasts on UIManager,
 * and spawned scene objects. Every check on circle buttons goes through localized terms. Most
 * tests end by requiring that no errors were logged.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

/// <summary>
/// The world map's jobs on a map of kingdom 1 (and kingdom 2 beside it): the player's city in the
/// alliance KN with an ally's city and KN's fortress, Brenna's city of the alliance RD with RD's
/// fortress, a farm, a mountain, a cyclops and the wonder held by RD.
/// </summary>
public class WorldMapTests : GameTest
{
	/// <summary>
	/// The tables use single quotes, which Newtonsoft's JObject.Parse accepts. The 'map' records
	/// are tiles, and the other tables hold users, cities, alliances, fortresses, borders, wonders
	/// and kingdoms. Two wonders are given, for kingdoms 1 and 2, so the mini-map has a neighbour
	/// to show.
	/// </summary>
	const string World = @"{
		'map': [
			{ 'map_x': 660, 'map_y': 1300, 'tile_type': 5, 'city_id': 50003, 'uid': 10003, 'alliance_id': 301, 'X_REF': 660, 'Y_REF': 1300 },
			{ 'map_x': 670, 'map_y': 1330, 'tile_type': 16, 'alliance_id': 301, 'X_REF': 670, 'Y_REF': 1330 },
			{ 'map_x': 620, 'map_y': 1260, 'tile_type': 16, 'alliance_id': 302, 'X_REF': 620, 'Y_REF': 1260 },
			{ 'map_x': 644, 'map_y': 1288, 'tile_type': 11, 'resource_id': 22001 },
			{ 'map_x': 632, 'map_y': 1276, 'tile_type': 22, 'uid': 10002, 'alliance_id': 302 },
			{ 'map_x': 634, 'map_y': 1276, 'tile_type': 8, 'tile_id': 8, 'uid': 10001, 'alliance_id': 301, 'march_id': 9001 }
		],
		'march': [ { 'march_id': 9001, 'uid': 10001, 'state': 'gathering', 'type': 'gather', 'target_world_id': 1, 'target_x': 634, 'target_y': 1276 } ],
		'user': [ { 'uid': 10003, 'name': 'Cedric', 'world_id': 1, 'alliance_id': 301 } ],
		'city': [ { 'city_id': 50003, 'uid': 10003, 'world_id': 1, 'map_x': 660, 'map_y': 1300, 'buildings': { 'stronghold': 3 } } ],
		'alliance': [
			{ 'alliance_id': 301, 'name': 'Knights', 'acronym': 'KN', 'creator_uid': 10003, 'symbol_code': 197121,
				'members': [ { 'uid': 10001, 'title': 4 }, { 'uid': 10003, 'title': 6 } ] },
			{ 'alliance_id': 302, 'name': 'Raiders', 'acronym': 'RD', 'creator_uid': 10002, 'symbol_code': 328707,
				'members': [ { 'uid': 10002, 'title': 6 } ] }
		],
		'alliance_fortress': [
			{ 'id': 7001, 'alliance_id': 301, 'config_id': 11001, 'world_id': 1, 'map_x': 670, 'map_y': 1330, 'state': 'complete', 'owner_alliance_id': 301, 'durability': 900, 'max_durability': 900 },
			{ 'id': 7002, 'alliance_id': 302, 'config_id': 11001, 'world_id': 1, 'map_x': 620, 'map_y': 1260, 'state': 'complete' }
		],
		'zone_border': [
			{ 'id': 7001, 'alliance_id': 301, 'fortress_id': 7001, 'range': 6, 'world_id': 1, 'map_x': 670, 'map_y': 1330 },
			{ 'id': 7002, 'alliance_id': 302, 'fortress_id': 7002, 'range': 6, 'world_id': 1, 'map_x': 620, 'map_y': 1260 }
		],
		'wonder': [
			{ 'world_id': 1, 'state': 'fighting', 'state_change_time': 1780003600, 'owner_alliance_id': 302, 'name': 'Avalon', 'flag': 'icon_flag_01' },
			{ 'world_id': 2, 'state': 'unOpen', 'name': 'Borea', 'flag': 'icon_flag_02' }
		],
		'kingdom': [ { 'world_id': 2, 'hot': 1 } ]
	}";

	/// <summary>
	/// Puts the world into the server's state (the player joins KN, Brenna RD), boots the game and
	/// opens the world map on the player's city.
	/// </summary>
	static PVPMap EnterWorldMap()
	{
		// Seeding must happen before Boot, so the game loads this world on its first requests.
		GameServer server = GameServer.Instance;
		foreach (JProperty table in JObject.Parse(World).Properties())
		{
			// Map tiles are appended to the state's own "map" array. Every other table goes to the
			// array that server.Table returns for its name.
			JArray records = table.Name == "map" ? (JArray)server.State["map"] : server.Table(table.Name);
			foreach (JToken record in table.Value)
			{
				records.Add(record);
			}
		}
		// Users 10001 and 10002 get their alliances here, as the user table lists only 10003.
		server.Record("user", "uid", 10001)["alliance_id"] = 301;
		server.Record("user", "uid", 10002)["alliance_id"] = 302;
		// The first and fifth records of the state's map array get their alliance_id set again
		// after the append.
		server.State["map"][0]["alliance_id"] = 301;
		server.State["map"][4]["alliance_id"] = 302;
				Boot();
		GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.PVPMode;
		// The map is used only after PVPSystem reports ready. The two extra frames let its first
		// tiles and views settle.
		RunUntil(() => PVPSystem.inst.IsReady);
		Frames(2);
		return PVPSystem.inst.Map;
	}

	/// <summary>
	/// Taps the tile on the screen, as FingerGestures sends a tap to the map's camera.
	/// </summary>
	static void TapTile(int x, int y)
	{
		TileCamera camera = UIManager.inst.tileCamera;
		// Tile coordinate to world position, then to a 0..1 viewport point. Scaling by the screen
		// size gives the pixel position a tap gesture carries.
		Vector3 view = camera.GetComponent<Camera>().WorldToViewportPoint(PVPMapData.ConvertTileKXYToWorldPosition(new Coordinate(1, x, y)));
		// SendMessage calls the camera's OnTap handler directly, with no real input.
		camera.gameObject.SendMessage("OnTap", new TapGesture { Position = new Vector2(view.x * Screen.width, view.y * Screen.height) });
		Frames(1);
	}

	static List<string> CircleButtons()
	{
		// Reads the visible text of each circle button, so expectations must be localized with T.
		return KingdomTouchCircle.Instance.Buttons.Select(b => b.GetComponent<UILabel>().text).ToList();
	}

	static void ClickCircleButton(string labelKey)
	{
		// Finds the button by its localized label text, clicks it, and gives the resulting dialog
		// two frames.
		KingdomTouchCircle.Instance.Buttons.First(b => b.GetComponent<UILabel>().text == I2.Loc.ScriptLocalization.Get(labelKey)).GetComponent<UIButton>().Click();
		Frames(2);
	}

	static string T(string term)
	{
		return I2.Loc.ScriptLocalization.Get(term);
	}

	[Fact]
	public void MovingTheCentreEntersAndLeavesBlocksAndPushesChangeTiles()
	{
		PVPMap map = EnterWorldMap();
		// Counts the received requests first, so only requests caused by this move are searched.
		int sent = GameServer.Instance.Received.Count;
		map.GotoLocation(new Coordinate(1, 704, 1280), false);
		Frames(3);
		// Takes the last block-entry request after the move. It lists six [kingdom, block] pairs
		// entered and six left.
		JObject request = GameServer.Instance.Received.Skip(sent).Last(r => r.Key == "Map:enterKingdomBlock").Value;
		Assert.Equal("[[1,822],[1,823],[1,782],[1,862],[1,863],[1,783]]", request["enter"].ToString(Newtonsoft.Json.Formatting.None));
		Assert.Equal("[[1,820],[1,819],[1,780],[1,860],[1,859],[1,779]]", request["leave"].ToString(Newtonsoft.Json.Formatting.None));
		// The fortress at 620,1260 lies in a left block and is no longer held.
		Assert.Null(PVPMapData.Instance.GetTileAt(1, 620, 1260));

		// This tile is added only on the server, after its block was loaded. It reaches the client
		// only by leaving the block and entering it again.
		GameServer.Instance.State["map"].Last.AddAfterSelf(JObject.Parse("{ 'world_id': 1, 'map_x': 710, 'map_y': 1290, 'tile_type': 9, 'tile_id': 9 }"));
		map.GotoLocation(new Coordinate(1, 640, 1280), false);
		Frames(2);
		map.GotoLocation(new Coordinate(1, 704, 1280), false);
		Frames(3);
		TileData mine = PVPMapData.Instance.GetTileAt(1, 710, 1290);
		// Tile type 9 is shown as Resource3 and gets an asset once its block is entered.
		Assert.Equal(TileType.Resource3, mine.TileType);
		Assert.NotNull(mine.TileView.TileAsset);

		// A push adds a type-10 tile at 712,1290, and a removal clears 710,1290. The old TileData
		// object then reports empty.
		GameServer.Instance.Push("map", null, JObject.Parse("{ 'map': [ { 'world_id': '1', 'map_x': '712', 'map_y': '1290', 'tile_type': '10', 'tile_id': '10' } ] }"));
		GameServer.Instance.PushRemoval("map", JObject.Parse("{ 'map': [ { 'world_id': '1', 'map_x': '710', 'map_y': '1290' } ] }"));
		Frames(3);
		Assert.Equal(TileType.Resource4, PVPMapData.Instance.GetTileAt(1, 712, 1290).TileType);
		Assert.NotNull(PVPMapData.Instance.GetTileAt(1, 712, 1290).TileView.TileAsset);
		Assert.True(mine.IsEmpty);
		Assert.Empty(Errors);
	}

	[Fact]
	public void TileAssetsAndBannersSpawnOnceAndTheCameraStaysInTheWorld()
	{
		EnterWorldMap();
		// Counting every GameObject before and after a repeated Show and UpdateUI proves that
		// neither creates a second asset or banner.
		int objects = Object.FindObjectsOfType<GameObject>().Length;
		PVPMapData.Instance.GetTileAt(1, 640, 1280).Show();
		PVPMapData.Instance.UpdateUI();
		Frames(3);
		Assert.Equal(objects, Object.FindObjectsOfType<GameObject>().Length);
		Assert.NotNull(PVPMapData.Instance.GetTileAt(1, 644, 1288).TileView.TileAsset.GetComponentInChildren<PVEMonsterTile>());

		TileCamera camera = UIManager.inst.tileCamera;
		// A target far outside the world must be clamped: x stays within one kingdom's pixel width
		// times tileMapScale, plus 10 of slack.
		camera.SetTargetLookPosition(new Vector3(100000f, 0f, 0f), false);
		Assert.InRange(camera.GetLookPosition().x, 0f, PVPMapData.PixelsPerKingdom.x * GameEngine.Instance.tileMapScale + 10f);
	}

	[Fact]
	public void TapOpensTheCircleOfTheTileTypeAndTappingAgainClosesIt()
	{
		EnterWorldMap();
		// The player's own city gets its three buttons. A second tap on the same tile closes the
		// circle instead of reopening it.
		TapTile(640, 1280);
		Assert.Equal(new[] { T("kingdom_city_mycity_profile"), T("id_city_buff"), T("kingdom_city_mycity_enter") }, CircleButtons());
		TapTile(640, 1280);
		Assert.False(KingdomTouchCircle.Instance.gameObject.activeSelf);

		// The key is the tile that is tapped, and the value is its localized button terms in
		// display order. The circle is closed after each tile so every tap starts fresh.
		var expected = new Dictionary<int[], string[]>
		{
			{ new[] { 650, 1290 }, new[] { "kingdom_city_player_profile", "kingdom_city_player_scout", "kingdom_city_player_rally", "kingdom_city_player_attack" } },
			{ new[] { 660, 1300 }, new[] { "kingdom_city_player_profile", "kingdom_city_player_reinforcement", "kingdom_city_player_trade" } },
			{ new[] { 646, 1284 }, new[] { "kingdom_resource_info", "kingdom_tile_occupy" } },
			{ new[] { 630, 1270 }, new[] { "kingdom_tile_teleport", "kingdom_tile_occupy" } },
			{ new[] { 644, 1272 }, new[] { "id_place", "kingdom_tile_teleport", "kingdom_tile_occupy" } },
			{ new[] { 620, 1260 }, new[] { "id_view_details", "kingdom_city_player_scout", "kingdom_city_player_rally", "id_demolish" } },
			{ new[] { 670, 1330 }, new[] { "id_view_details", "id_view_features", "id_garrison" } },
			{ new[] { 632, 1276 }, new[] { "id_throne_status", "kingdom_city_player_scout", "kingdom_city_player_rally", "kingdom_city_player_attack" } },
		};
		foreach (KeyValuePair<int[], string[]> tile in expected)
		{
			TapTile(tile.Key[0], tile.Key[1]);
			Assert.Equal(tile.Value.Select(T), CircleButtons());
			UIManager.inst.CloseKingdomTouchCircle();
		}

		// This tile opens the monster detail dialog, so the dialog and the circle both need
		// closing.
		TapTile(644, 1288);
		Assert.IsType<PVEMonsterDetailDialog>(UIManager.inst.CurrentDialog);
		UIManager.inst.CloseDlg();
		UIManager.inst.CloseKingdomTouchCircle();

		// An ore field needs a stronghold of level 10: a toast, and the circle opens empty.
		GameServer.Instance.Push("map", null, JObject.Parse("{ 'map': [ { 'world_id': '1', 'map_x': '642', 'map_y': '1290', 'tile_type': '9', 'tile_id': '9' } ] }"));
		Frames(2);
		TapTile(642, 1290);
		Assert.Empty(CircleButtons());
		Assert.Contains("10", UIManager.inst.toast.Text);
		UIManager.inst.CloseKingdomTouchCircle();

		// RD's temple with Brenna's troop inside is attacked, not demolished.
		GameServer.Instance.Push("map", null, JObject.Parse(@"{ 'map': [ { 'world_id': '1', 'map_x': '626', 'map_y': '1286', 'tile_type': '21', 'alliance_id': '302' } ],
			'alliance_temple': [ { 'id': 7003, 'alliance_id': 302, 'world_id': 1, 'map_x': 626, 'map_y': 1286, 'state': 'complete', 'owner_alliance_id': 302, 'troops': { '10002': 9102 } } ] }"));
		Frames(2);
		TapTile(626, 1286);
		// With troops inside, RD's temple offers attack where RD's fortress offered demolish.
		Assert.Equal(new[] { "id_view_details", "kingdom_city_player_scout", "kingdom_city_player_rally", "kingdom_city_player_attack" }.Select(T), CircleButtons());
		Assert.Empty(Errors);
	}

	[Fact]
	public void MarchActionsOpenTheMarchDialogUntilEveryMarchSlotIsUsed()
	{
		EnterWorldMap();
		var cases = new[]
		{
			new { x = 650, y = 1290, button = "kingdom_city_player_attack", type = MarchAllocDlg.MarchType.cityAttack },
			new { x = 650, y = 1290, button = "kingdom_city_player_rally", type = MarchAllocDlg.MarchType.startRally },
			new { x = 660, y = 1300, button = "kingdom_city_player_reinforcement", type = MarchAllocDlg.MarchType.reinforce },
			new { x = 646, y = 1284, button = "kingdom_tile_occupy", type = MarchAllocDlg.MarchType.gather },
		};
		// Each march button must open MarchAllocDlg aimed at the tapped tile with the matching
		// march type. The dialog is closed before the next case.
		foreach (var c in cases)
		{
			TapTile(c.x, c.y);
			ClickCircleButton(c.button);
			MarchAllocDlg dlg = Assert.IsType<MarchAllocDlg>(UIManager.inst.CurrentDialog);
			Assert.Equal(new Coordinate(1, c.x, c.y), dlg.param.location);
			Assert.Equal(c.type, dlg.param.marchType);
			UIManager.inst.CloseDlg();
		}

		// A second march for uid 10001, beside the gathering march 9001, fills the slots. The same
		// attack then opens no dialog and shows the "march_slot_full" toast.
		GameServer.Instance.Push("march", null, JObject.Parse("{ 'march': [ { 'march_id': 9002, 'uid': 10001, 'state': 'marching' } ] }"));
		Frames(2);
		TapTile(650, 1290);
		ClickCircleButton("kingdom_city_player_attack");
		Assert.Null(UIManager.inst.CurrentDialog);
		Assert.Equal(T("march_slot_full"), UIManager.inst.toast.Text);
	}

	[Fact]
	public void TeleportRecallScoutTradeAndInfoButtonsDoTheirJobs()
	{
		// A marketplace is set on city 50001 in the server state before boot, so the game loads it
		// with the city.
		GameServer.Instance.Record("city", "city_id", 50001)["buildings"]["marketplace"] = 1;
		PVPMap map = EnterWorldMap();
		TapTile(634, 1276);
		ClickCircleButton("march_callback");
		// Recalling from the gathered tile sends March:recall carrying that tile's march 9001.
		Assert.Equal(9001, (long)GameServer.Instance.Received.Last(r => r.Key == "March:recall").Value["march_id"]);
		TapTile(634, 1276);
		ClickCircleButton("kingdom_resource_info");
		Assert.Equal("ResourceInfoDlg", UIManager.inst.CurrentDialog.name);
		UIManager.inst.CloseDlg();

		// The same info button opens a ResourceInfoDlg dialog on the player's own gathered tile,
		// but an InfoKingdom popup on this tile.
		TapTile(646, 1284);
		ClickCircleButton("kingdom_resource_info");
		Assert.IsType<InfoKingdom>(UIManager.inst.OpenPopups.Last());
		UIManager.inst.CloseAllPopup();

		TapTile(650, 1290);
		ClickCircleButton("kingdom_city_player_scout");
		Assert.IsType<ScoutConfirmDlg>(UIManager.inst.CurrentDialog);
		UIManager.inst.CloseDlg();

		// An ally's city whose city record the game has not got yet.
		GameServer.Instance.Push("map", null, JObject.Parse("{ 'map': [ { 'world_id': '1', 'map_x': '656', 'map_y': '1270', 'tile_type': '5', 'city_id': '50004', 'uid': '10004', 'alliance_id': '301', 'X_REF': '656', 'Y_REF': '1270' } ] }"));
		Frames(2);
		TapTile(656, 1270);
		ClickCircleButton("kingdom_city_player_trade");
		Assert.IsType<AllianceSendResources>(UIManager.inst.OpenPopups.Last());
		UIManager.inst.CloseAllPopup();

		TapTile(644, 1272);
		ClickCircleButton("kingdom_tile_teleport");
		// Teleport from the circle enters advance-teleport mode and centres the map on the chosen
		// tile.
		Assert.Equal(TeleportMode.ADVANCE_TELEPORT, Object.FindObjectOfType<TeleportHighlight>().GetTeleportMode());
		Assert.Equal(new Coordinate(1, 644, 1272), map.CurrentKXY);
		Assert.Empty(Errors);
	}

	[Fact]
	public void TheCityMovingTakesTheMapThereAndPlaysTheTeleport()
	{
		PVPMap map = EnterWorldMap();
		// The teleport push moves city 50001 and adds its new tile. The removal clears the old
		// tile at 640,1280. The map follows to the new place.
		GameServer.Instance.Push("teleport", null, JObject.Parse(@"{
			'city': [ { 'city_id': 50001, 'world_id': 1, 'map_x': 644, 'map_y': 1272 } ],
			'map': [ { 'world_id': '1', 'map_x': '644', 'map_y': '1272', 'tile_type': '5', 'city_id': '50001', 'uid': '10001', 'X_REF': '644', 'Y_REF': '1272' } ] }"));
		GameServer.Instance.PushRemoval("teleport", JObject.Parse("{ 'map': [ { 'world_id': '1', 'map_x': '640', 'map_y': '1280' } ] }"));
		Frames(2);
		Assert.Equal(new Coordinate(1, 644, 1272), map.CurrentKXY);
		Assert.NotNull(GameObject.Find("fx_teleport_target(Clone)"));
		Assert.NotNull(GameObject.Find("fx_teleport_source(Clone)"));
		TileData city = PVPMapData.Instance.GetTileAt(1, 644, 1272);
		// While Teleporting, the city tile shows the target and source effects and no asset of its
		// own.
		Assert.True(city.Teleporting);
		Assert.Null(city.TileView.TileAsset);

		// Runs enough frames to cover 3.5 seconds at EngineLoop.FrameStep. After that the asset is
		// back, the target effect is gone and a smoke effect is playing.
		Frames((int)(3.5f / EngineLoop.FrameStep));
		Assert.False(city.Teleporting);
		Assert.NotNull(city.TileView.TileAsset);
		Assert.Null(GameObject.Find("fx_teleport_target(Clone)"));
		Assert.NotNull(GameObject.Find("fx_teleport_smoke(Clone)"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void AllianceFortressAndKingdomTeleportsPlaceTheCityOnTheNearestEmptyTile()
	{
		PVPMap map = EnterWorldMap();
		TeleportManager.Instance.OnInviteTeleport(TeleportMode.ALLIANCE_TELEPORT);
		Frames(2);
		// The alliance teleport lands near the creator's city: creator_uid 10003 has its city at
		// 660,1300.
		AssertTeleportNear(map, TeleportMode.ALLIANCE_TELEPORT, 660, 1300);

		TeleportManager.Instance.OnFortressTeleport(TeleportMode.PLACE_FORTRESS);
		Frames(2);
		// Placing a fortress lands near KN's fortress at 670,1330.
		AssertTeleportNear(map, TeleportMode.PLACE_FORTRESS, 670, 1330);

		// The kingdom teleport starts in city mode and waits until the highlight reaches
		// world-teleport mode.
		GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.CityMode;
		Frames(2);
		TeleportManager.Instance.OnKingdomTeleport(TeleportMode.WORLD_TELEPORT, new Coordinate(1, 650, 1290), false);
		RunUntil(() => Object.FindObjectOfType<TeleportHighlight>().GetTeleportMode() == TeleportMode.WORLD_TELEPORT);
		// Unlike the fortress teleport before it, a kingdom teleport keeps out of the wonder area.
		Assert.False(PVPMap.InHeitudi(map.CurrentKXY));
		Assert.True(PVPMapData.Instance.GetTileAt(map.CurrentKXY).IsEmpty);

		// An alliance creator whose city is not known starts no alliance teleport.
		GameServer.Instance.Record("alliance", "alliance_id", 301)["creator_uid"] = 10004;
		TeleportManager.Instance.OnInviteTeleport(TeleportMode.ALLIANCE_TELEPORT);
		Frames(2);
		Assert.Equal(TeleportMode.WORLD_TELEPORT, Object.FindObjectOfType<TeleportHighlight>().GetTeleportMode());

		// Without an alliance, the alliance teleport only warns.
		GameServer.Instance.Push("user", null, JObject.Parse("{ 'user': [ { 'uid': 10001, 'alliance_id': 0 } ] }"));
		Frames(2);
		TeleportManager.Instance.OnInviteTeleport(TeleportMode.ALLIANCE_TELEPORT);
		Assert.IsType<MessageBoxWith1Button>(UIManager.inst.OpenPopups.Last());
		Assert.Empty(Errors);
	}

	[Fact]
	public void KingdomTeleportNextToAnInactiveKingdomEntersTeleportMode()
	{
		PVPMap map = EnterWorldMap();
		// x=4 sits near the kingdom's edge. The map is moved there before the teleport so the
		// blocks nearby are loaded.
		map.GotoLocation(new Coordinate(1, 4, 1280), false);
		Frames(3);
		TeleportManager.Instance.OnKingdomTeleport(TeleportMode.WORLD_TELEPORT, new Coordinate(1, 4, 1280), false);
		// The teleport blocks input while it runs. The test waits until manualBlocker is inactive,
		// then checks the mode and centre.
		RunUntil(() => !UIManager.inst.manualBlocker.activeSelf);
		Assert.Equal(TeleportMode.WORLD_TELEPORT, Object.FindObjectOfType<TeleportHighlight>().GetTeleportMode());
		Assert.Equal(new Coordinate(1, 4, 1280), map.CurrentKXY);
	}

	static void AssertTeleportNear(PVPMap map, TeleportMode mode, int x, int y)
	{
		Assert.Equal(mode, Object.FindObjectOfType<TeleportHighlight>().GetTeleportMode());
		Coordinate target = map.CurrentKXY;
		Assert.True(PVPMapData.Instance.GetTileAt(target).IsEmpty);
		// Manhattan distance from the anchor must be 1 to 4, so the target is never the anchor
		// tile itself.
		Assert.InRange(Mathf.Abs(target.X - x) + Mathf.Abs(target.Y - y), 1, 4);
	}

	[Fact]
	public void TheTileSelectorFollowsTheHighlightAndAStaticTileRunsItsEffect()
	{
		PVPMap map = EnterWorldMap();
		// Tile type 3 with tile_id 4 is a static tile carrying a StaticTileVFX effect.
		GameServer.Instance.Push("map", null, JObject.Parse("{ 'map': [ { 'world_id': '1', 'map_x': '636', 'map_y': '1284', 'tile_type': '3', 'tile_id': '4' } ] }"));
		Frames(2);
		TapTile(646, 1284);
		PVPTileSelector selector = map.GetComponentInChildren<PVPTileSelector>();
		// After a tap the selector's animation plays forward, not back.
		Assert.False(selector.m_Animator.isPlayingBack);
		UIManager.inst.CloseKingdomTouchCircle();
		TileData tile = PVPMapData.Instance.GetTileAt(1, 636, 1284);
		TapTile(636, 1284);
		// A second tap moves the selector onto the tapped tile's Position.
		Assert.Equal(tile.Position, selector.transform.localPosition);

		ParticleSortingOrderModifier effect = tile.TileView.TileAsset.GetComponentInChildren<StaticTileVFX>().GetComponent<ParticleSortingOrderModifier>();
		// The effect's particles use the tile view's sorting layer, so they draw with their tile.
		Assert.Equal(tile.TileView.GetSortingLayerName(), effect.SortingLayerName);
		Assert.Empty(Errors);
	}

	[Fact]
	public void MiniMapShowsTheKingdomSwitchesWithTheArrowsAndATapReturnsToTheMap()
	{
		PVPMap map = EnterWorldMap();
		UIManager.inst.publicHUD.miniMapButton.Click();
		Frames(2);
		// Opening the mini-map hides PVPSystem and asks the server for wonder data. The current
		// kingdom comes first, then its neighbour.
		Assert.False(PVPSystem.inst.gameObject.activeSelf);
		Assert.Equal("[1,2]", GameServer.Instance.Received.Last(r => r.Key == "wonder:loadWonderMapData").Value["world_ids"].ToString(Newtonsoft.Json.Formatting.None));
		MiniMapSystem mini = MiniMapSystem.Instance;
		MiniMapController centre = mini.TheCamera.Center;
		Assert.True(centre.MyWorld.activeSelf);
		var marks = centre.GetComponentsInChildren<MiniMapLandMark>(true).Select(m => m.name + " " + m.X + "," + m.Y).ToList();
		Assert.Contains("Yourself(Clone) 640,1280", marks);
		Assert.Contains("Leader(Clone) 660,1300", marks);
		Assert.Contains("Fortress(Clone) 670,1330", marks);

		// Only one neighbour (kingdom 2) has a wonder, so exactly one arrow is active and one
		// label reads its wonder name, "Borea". The matching handler is then called by name.
		GameObject arrow = new[] { centre.ArrowLeft, centre.ArrowRight, centre.ArrowTop, centre.ArrowBottom }.Single(a => a.activeSelf);
		Assert.Equal("Borea", new[] { centre.LeftLabel, centre.RightLabel, centre.TopLabel, centre.BottomLabel }.Single(l => l.text != "").text);
		centre.gameObject.SendMessage(arrow == centre.ArrowLeft ? "OnLeft" : arrow == centre.ArrowRight ? "OnRight" : arrow == centre.ArrowTop ? "OnTop" : "OnBottom");
		Frames(2);
		// After switching, the request order flips to [2,1], and kingdom 2 is shown.
		Assert.Equal("[2,1]", GameServer.Instance.Received.Last(r => r.Key == "wonder:loadWonderMapData").Value["world_ids"].ToString(Newtonsoft.Json.Formatting.None));
		Assert.Equal(2, mini.TheCamera.Kingdom.WorldID);

		// A tap at the screen centre leaves the mini-map. The world map comes back on kingdom 2
		// and the HUD shows the kingdom location.
		mini.TheCamera.gameObject.SendMessage("OnTap", new TapGesture { Position = new Vector2(Screen.width / 2, Screen.height / 2) });
		Frames(2);
		Assert.Null(MiniMapSystem.Instance);
		Assert.True(PVPSystem.inst.gameObject.activeSelf);
		Assert.Equal(2, map.CurrentKXY.K);
		Assert.Equal(GAME_LOCATION.KINGDOM, UIManager.inst.publicHUD.Location);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BannersAndBordersShowTheirAlliance()
	{
		EnterWorldMap();
		PVPWonderBanner wonder = Object.FindObjectOfType<PVPWonderBanner>();
		TextMesh[] texts = wonder.GetComponentsInChildren<TextMesh>(true);
		// The banner reads "(acronym)name" for the wonder's owner RD, the state's localized title,
		// and the time left until state_change_time.
		Assert.Contains(texts, t => t.text == "(RD)Brenna");
		Assert.Contains(texts, t => t.text == T("throne_challenge_status"));
		Assert.Contains(texts, t => t.text == Utils.FormatTime(1780003600 - NetServerTime.inst.ServerTimestamp));
		// RD's symbol_code yields these three sprites, in flag, shield, pattern order.
		Assert.Equal(new[] { "icon_alliance_flag_04", "icon_alliance_shield_05", "icon_alliance_pattern_06" },
			wonder.m_Symbol.GetComponentsInChildren<UISpriteMesh>(true).Select(m => m.spriteName));
		Assert.NotNull(wonder.m_Symbol.GetComponentInChildren<ParticleScaler>());

		ZoneBorderMesh[] borders = Object.FindObjectsOfType<ZoneBorderMesh>();
		// KN's border draws two green meshes and RD's border one red mesh.
		Assert.Equal(2, borders.Count(b => b.Color == Color.green));
		ZoneBorderMesh enemy = borders.Single(b => b.Color == Color.red);
		// The red border's first corner is at RD's fortress y 1260 minus range 6, which is 1254.
		Assert.Equal(PVPMapData.ConvertTileKXYToPixelPosition(new Coordinate(1, 620, 1254)), enemy.Corners[0]);

		// The player leaves KN: its border turns red and loses its moving part.
		GameServer.Instance.Push("user", null, JObject.Parse("{ 'user': [ { 'uid': 10001, 'alliance_id': 0 } ] }"));
		Frames(2);
		// Once the player leaves KN, only two meshes remain and both are red, so KN's border has
		// lost one mesh.
		Assert.Equal(new[] { Color.red, Color.red }, Object.FindObjectsOfType<ZoneBorderMesh>().Select(b => b.Color));
		Assert.Empty(Errors);
	}
}
