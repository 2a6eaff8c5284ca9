/*
 * Runs the kingdom map view as a single Unity component and routes the player's map actions into
 * dialogs and march requests. Create loads and instantiates the prefab once and calls Setup, Show
 * hands the HUD, cameras and music over to the kingdom and subscribes to PVPMapData block events,
 * and Hide undoes that and clears IsReady. IsReady turns true only once OnEnterKingdomBlock runs.
 * Most action methods read Map.SelectedTile, check owned marches against the city's march slots,
 * and open MarchAllocDlg with a march type chosen from the tile type. Show and Hide must
 * alternate, or the block handlers get subscribed more than once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;
using DB;
using Datas;
using DG.Tweening;
using I2.Loc;
using UIAnimation;
using KingdomPathfinding;
using Sizzors;
using RVO;

public class PVPSystem : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key whose presence marks that the first-visit kingdom info popup was already
    /// shown on this device.
    /// </summary>
    private const string ShowKingdomInfo = "KingdomInfo";

	public PVPMap Map;
	public FlightSystem Flights;
	
	public GameObject TileHight;
	
	public GameObject PathPlayer;
	public GameObject PathAlly;
	public GameObject PathEnemy;
	public GameObject PathEnemyDalton;
	
	/// <summary>
	/// GodLight and Fog hold prefab references until Setup replaces each with its own instance
	/// under the tile camera; Shutdown destroys those instances.
	/// </summary>
	public GameObject GodLight;
	public GameObject Fog;
	
	/// <summary>
	/// Set true in OnEnterKingdomBlock and cleared in Hide, so after each Show callers must wait
	/// for the next block entry.
	/// </summary>
	private bool isReady = false;
	public bool IsReady{ get {return isReady;} }
	
	/// <summary>
	/// Its troop views are created under this object's transform in Setup.
	/// </summary>
	private Troops.TroopViewPool _troopViewManager = new Troops.TroopViewPool();
	public Troops.TroopViewPool troopViewManager{ get {return _troopViewManager;} }
	
	/// <summary>
	/// Assigned only by Create. Destroy leaves the field set, but Unity's null check on a destroyed
	/// component turns false once destruction takes effect, so IsAvailable and Create then treat it
	/// as gone.
	/// </summary>
	static PVPSystem _singleton = null;
	public static PVPSystem inst { 
		get {
			return _singleton;
		}
	}
	
	public static bool IsAvailable
	{
		get
		{
			// Uses UnityEngine.Object's implicit bool, which is true only while the component
			// exists and has not been destroyed.
			return _singleton;
		}
	}
	
	/// <summary>
	/// Does nothing while a live instance exists, so Setup runs once per instance.
	/// </summary>
	public static void Create()	{
		if (!_singleton)
		{
			GameObject res = AssetManager.Instance.HandyLoad("Prefab/Kingdom/PVPSystem", null) as GameObject;
			GameObject instance = GameObject.Instantiate(res);
			_singleton = instance.GetComponent<PVPSystem>();
			_singleton.Setup();
		}
	}

	/// <summary>
	/// Hide runs first so map data is disposed and event handlers are removed before Shutdown and
	/// the object's destruction.
	/// </summary>
	public static void Destroy()
	{
		if (_singleton)
		{
			_singleton.Hide();
			_singleton.Shutdown();
			GameObject.Destroy(_singleton.gameObject);
		}
	}
	
	/// <summary>
	/// The map is moved to the player's city before the object is activated, and the block handlers
	/// are attached only after PVPMapData.Initialize.
	/// </summary>
	public void Show(bool focusOnMyCity = true)
	{
		UIManager.inst.publicHUD.SwitchToPart(GAME_LOCATION.KINGDOM);
		UIManager.inst.tileCamera.ActiveKingdomOnly = true;
		AudioManager.Instance.PlayBGM("bgm_kingdom2");
		Map.CurrentKXY = new Coordinate();
		Map.ForceUpdate = true;
		if(focusOnMyCity)
		{
			Map.GotoLocation(PlayerData.inst.CityData.Location, false);
		}
		gameObject.SetActive(true);
		UIManager.inst.cityCamera.gameObject.SetActive(false);
		UIManager.inst.tileCamera.gameObject.SetActive(true);
		PVPMapData.Instance.Initialize();
		// += adds the handlers again on every Show; only the matching Hide removes them, so an
		// extra Show would make each block event run them twice.
		PVPMapData.Instance.onRequestKingdomBlock += OnRequestKingdomBlock;
		PVPMapData.Instance.onEnterKingdomBlock += OnEnterKingdomBlock;
	}

	/// <summary>
	/// Pending spawns are cancelled in both prefab managers so no queued views appear after the map
	/// is hidden.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
		UIManager.inst.tileCamera.gameObject.SetActive(false);
		PVPMapData.Instance.Dispose();
		PVPMapData.Instance.onRequestKingdomBlock -= OnRequestKingdomBlock;
		PVPMapData.Instance.onEnterKingdomBlock -= OnEnterKingdomBlock;
		isReady = false;
		PrefabManager.Instance.CancelAllSpawnRequests();
		PrefabManagerEx.Instance.CancelAllSpawnRequests();
		UIManager.inst.CloseKingdomTouchCircle();
	}

	private void Setup()
	{
		Map.Setup();
		_troopViewManager.CreateTroopViews(transform);
		// Instantiate replaces the serialized prefab field with its clone; SetParent with
		// worldPositionStays false keeps the prefab's local offsets, so the effect follows the
		// tile camera.
		GodLight = GameObject.Instantiate(GodLight);
		GodLight.transform.SetParent(UIManager.inst.tileCamera.transform, false);
		Fog = GameObject.Instantiate(Fog);
		Fog.transform.SetParent(UIManager.inst.tileCamera.transform, false);
		KingdomCircleBtnCollection.Instance.Create();
	}

	/// <summary>
	/// Only destroys the GodLight and Fog clones made in Setup; the object itself is destroyed by
	/// Destroy.
	/// </summary>
	private void Shutdown()
	{
		Map.Shutdown();
		GameObject.Destroy(GodLight);
		GameObject.Destroy(Fog);
	}

	/// <summary>
	/// Only Attack is handled; other event types do nothing, and an Attack on a location with no
	/// tile reference is ignored.
	/// </summary>
	public void TriggerEvent(PVPEventType eventType, Coordinate location)
	{
		switch (eventType)
		{
		case PVPEventType.Attack:
		{
			var targetTile = PVPMapData.Instance.GetReferenceAt(location);
			if(targetTile != null)
			{
				targetTile.TriggerEvent(eventType);
			}
			break;
		}
		}
	}
	
	/// <summary>
	/// Shows the HUD spinner while a kingdom block is being requested; OnEnterKingdomBlock hides it
	/// again.
	/// </summary>
	void OnRequestKingdomBlock()
	{
		UIManager.inst.publicHUD.KingdomSpin.SetActive(true);
	}
	
	/// <summary>
	/// Loads the march scene for the entered block before marking the system ready.
	/// </summary>
	void OnEnterKingdomBlock()
	{
		GameEngine.Instance.marchSystem.LoadScene();
		if(UIManager.inst.publicHUD.KingdomSpin.activeSelf)
		{
			// The spinner is hidden after a 0.5 second delay, and any exception thrown while
			// hiding it is swallowed inside the delayed callback.
			Utils.ExecuteInSecs(0.5f, () => {
				try
				{
					UIManager.inst.publicHUD.KingdomSpin.SetActive(false);
				}
				catch{}
			});
		}
		isReady = true;
		
		// Skipped while the tutorial runs; the key is written only after the popup opens, so a
		// player who entered during the tutorial still sees it on a later entry.
		if(!TutorialManager.Instance.IsRunning && !PlayerPrefs.HasKey(ShowKingdomInfo))
		{
			UIManager.inst.OpenPopup("InfoKingdom", new InfoKingdom.Parameter());
			
			PlayerPrefs.SetInt(ShowKingdomInfo, 1);
		}
	}

	/// <summary>
	/// Every march-based action here funnels into MarchAllocDlg with the target and a march type;
	/// this one also plays the attack click sound.
	/// </summary>
	public void Attack(Coordinate target, MarchAllocDlg.MarchType inMarchType)
	{
		AudioManager.Instance.PlaySound("sfx_kingdom_click_player_attack", false);
		UIManager.inst.OpenDlg ("MarchAllocDlg",
			                       new MarchAllocDlg.Parameter(){ location = target,  marchType = inMarchType}, true, true, true);
	}

	/// <summary>
	/// The guard compares owned marches with march slots, e.g. 3 marches and 3 slots shows the
	/// max-slot message and opens nothing.
	/// </summary>
	public void AttackCurTile()
	{
		// 行军队列上限判断
		if (DBManager.inst.DB_March.marchOwner.Count >= PlayerData.inst.playerCityData.marchSlot)
		{
			GameEngine.Instance.marchSystem.ShowMaxMarchSlotMessage();
			return;
		}
		// All four resource types share gatherAttack and Wonder and WonderTower share
		// wonderAttack; tile types not listed fall to default and nothing happens.
		switch (Map.SelectedTile.TileType)
		{
			case TileType.City:
				Attack(Map.SelectedTile.Location, MarchAllocDlg.MarchType.cityAttack);
				break;
			case TileType.Camp:
				Attack(Map.SelectedTile.Location, MarchAllocDlg.MarchType.encampAttack);
				break;
			case TileType.Digsite:
				Attack(Map.SelectedTile.Location, MarchAllocDlg.MarchType.digAttack);
				break;
			case TileType.Resource1:
			case TileType.Resource2:
			case TileType.Resource3:
			case TileType.Resource4:
				Attack(Map.SelectedTile.Location, MarchAllocDlg.MarchType.gatherAttack);
				break;
			case TileType.AllianceFortress:
				Attack(Map.SelectedTile.Location, MarchAllocDlg.MarchType.fortressAttack);
				break;
			case TileType.AllianceTemple:
				Attack(Map.SelectedTile.Location, MarchAllocDlg.MarchType.templeAttack);
				break;
			case TileType.Wonder:
			case TileType.WonderTower:
				Attack(Map.SelectedTile.Location, MarchAllocDlg.MarchType.wonderAttack);
				break;
			default:
				break;
		}
	}

	public void Gather(Coordinate target)
	{
		UIManager.inst.OpenDlg("MarchAllocDlg",
		                       new MarchAllocDlg.Parameter(){ location = target,  marchType = MarchAllocDlg.MarchType.gather}, true, true, true);
	}

	/// <summary>
	/// The stronghold level gate for a super mine runs before the march slot check, so a locked
	/// mine shows its toast even when slots are full.
	/// </summary>
	public void GatherCurTile()
	{
		AllianceSuperMineData superMineData = DBManager.inst.DB_AllianceSuperMine.GetDataByCoordinate(Map.SelectedTile.Location);
		if (superMineData != null)
		{
			AllianceBuildingStaticInfo staticInfo = ConfigManager.inst.DB_AllianceBuildings.Get(superMineData.ConfigId);
			// The config key is built from the building's resource type; e.g. a ValueInt of 15
			// with stronghold level 12 blocks gathering and shows ValueString as parameter "1" in
			// the toast for 4 seconds. With no config entry or no super mine at the tile, the gate
			// is skipped.
			var config = ConfigManager.inst.DB_GameConfig.GetData("stronghold_level_unlock_" + staticInfo.ResourceType);
			if (config != null && config.ValueInt > PlayerData.inst.CityData.mStronghold.mLevel)
			{
				Dictionary<string, string> para = new Dictionary<string, string>();
				para["1"] = config.ValueString;
				string toastText = ScriptLocalization.GetWithPara("toast_resource_not_available_gather_description", para, true);
				UIManager.inst.toast.Show(toastText, null, 4f, true);
				return;
			}
		}

		// 行军队列上限判断
		if (DBManager.inst.DB_March.marchOwner.Count >= PlayerData.inst.playerCityData.marchSlot)
		{
			GameEngine.Instance.marchSystem.ShowMaxMarchSlotMessage();
			return;
		}
		Gather(Map.SelectedTile.Location);
	}

	public void DigCurTile()
	{
		Dig(Map.SelectedTile.Location);
	}

	public void Dig(Coordinate location)
	{
		UIManager.inst.OpenDlg("MarchAllocDlg",
		                       new MarchAllocDlg.Parameter(){ location = location,  marchType = MarchAllocDlg.MarchType.dig}, true, true, true);
	}

	public void Encamp(Coordinate target)
	{
		UIManager.inst.OpenDlg("MarchAllocDlg",
			                       new MarchAllocDlg.Parameter(){ location = target,  marchType = MarchAllocDlg.MarchType.encamp}, true, true, true);
	}

	public void EncampCurTile()
	{
		Encamp(Map.SelectedTile.Location);
	}

	public void OnInviteTeleport()
	{
		AllianceDlg.Parameter data = new AllianceDlg.Parameter();
		data.selectedIndex = (int)AllianceDlgType.PlayerList;
		UIManager.inst.OpenDlg("Alliance/AllianceDlg",
			                   data, true, true, true);
	}

	public void AttackMonster(Coordinate target)
	{
		UIManager.inst.OpenDlg("MarchAllocDlg",
			new MarchAllocDlg.Parameter(){ location = target,  marchType = MarchAllocDlg.MarchType.monsterAttack}, true, true, true);
	}

	public void AttackMiniWonder(Coordinate target)
	{
		UIManager.inst.OpenDlg("MarchAllocDlg",
			new MarchAllocDlg.Parameter(){ location = target,  marchType = MarchAllocDlg.MarchType.miniWonderAttack}, true, true, true);
	}

	/// <summary>
	/// Puts the map into teleport placement mode at the target instead of opening a dialog.
	/// </summary>
	public void Teleport(Coordinate target)
	{
		Map.EnterTeleportMode(target, TeleportMode.ADVANCE_TELEPORT, (int)TeleportUIHelper.TeleportType.ADVANCE_CRYSTAL, false);
	}

	public void Teleport2CurTile()
	{
		Teleport(Map.SelectedTile.Location);
	}

	/// <summary>
	/// Packs the selected tile's kingdom id and x/y into a request for ForceTeleportPopup, which
	/// calls UseKingdomTeleportCallBack on confirm.
	/// </summary>
	public void KingdomTeleport()
	{
		Coordinate current = Map.SelectedTile.Location;
		Hashtable request = new Hashtable();
		request["kingdom_id"] = current.K;
		request["map_x"] = current.X;
		request["map_y"] = current.Y;
		ForceTeleportPopup.Parameter data = new ForceTeleportPopup.Parameter();
		data.request = request;
		data.onConfirm = UseKingdomTeleportCallBack;
		UIManager.inst.OpenPopup("Teleport/ForceTeleportPopup", data);
	}

	/// <summary>
	/// Only a successful result marks the game for restart, passing true; a failed one leaves the
	/// game as it is.
	/// </summary>
	private void UseKingdomTeleportCallBack(bool ret, object orgData)
	{
		if (ret)
		{
			GameEngine.Instance.MarkRestartGame(true);
		}
	}

	public void KingdomTeleportBack()
	{
		Map.EnterTeleportMode(Map.SelectedTile.Location, TeleportMode.KINGDOM_TELEPORT_BACK, (int)TeleportUIHelper.TeleportType.KIGNDOM_BACK, false);
	}

	/// <summary>
	/// Only asks for confirmation; the selected tile is read again in OnYseCallBack when the player
	/// accepts, so the coordinate used is the selection at that moment.
	/// </summary>
	public void BeginnerTeleport()
	{
		Coordinate current = Map.SelectedTile.Location;
		MessageBoxWith2Buttons.Parameter param = new MessageBoxWith2Buttons.Parameter();
		param.title = ScriptLocalization.Get("id_uppercase_warning", true);
		param.content = ScriptLocalization.Get("teleport_beginner_change_kingdom_description", true);
		param.yes = ScriptLocalization.Get("id_uppercase_yes", true);
		param.no = ScriptLocalization.Get("id_uppercase_no", true);
		param.yesCallback = OnYseCallBack;
		UIManager.inst.OpenPopup("MessageBoxWith2Buttons", param);
	}

	/// <summary>
	/// Uses the beginner teleport item on the selected tile; success marks a restart with false.
	/// </summary>
	private void OnYseCallBack()
	{
		Coordinate current = Map.SelectedTile.Location;
		Hashtable requestParams = new Hashtable();
		requestParams["kingdom_id"] = current.K;
		requestParams["map_x"] = current.X;
		requestParams["map_y"] = current.Y;
		ItemBag.Instance.UseItem("item_beginnertele", requestParams, delegate(bool ret, object orgData) {
			if (ret)
			{
				GameEngine.Instance.MarkRestartGame(false);
			}
			else
			{
				Hashtable data = orgData as Hashtable;
				if(data != null && data.ContainsKey("errno"))
				{
					int ret_code = 0;
					// TryParse leaves ret_code at 0 when errno is not numeric, which falls to the
					// default branch and shows nothing.
					Int32.TryParse(data["errno"].ToString(), out ret_code);
					switch(ret_code)
					{
					// This one error code gets a single-button blocker; every other failure code
					// is ignored here.
					case 1400081:
						UIManager.inst.ShowSystemBlocker("CommonBlocker",new CommonBlocker.Parameter()
						                                 {
							type = CommonBlocker.CommonBlockerType.confirmation,
							displayType = (int)CommonBlocker.ConfirmationBlockerDislayTypes.SingelButton,
							title = Utils.XLAT("exception_title"),
							buttonEventText = Utils.XLAT("exception_button"),
							descriptionText = string.Format(Utils.XLAT("exception_1400080"),5),
							buttonEvent = null
						});
						break;
					default:
						break;
						
					}
				}
			}
		}, 1);

	}
	
	public void Rally(Coordinate target)
	{
		UIManager.inst.OpenDlg ("MarchAllocDlg",
		                       new MarchAllocDlg.Parameter(){ location = target,  marchType = MarchAllocDlg.MarchType.startRally}, true, true, true);
	}

	/// <summary>
	/// All three conditions must hold: a war_rally building above level 0, membership in an
	/// alliance and a free march slot. Otherwise the popup text comes from CanRally's own check,
	/// not from which of these conditions failed.
	/// </summary>
	public void RallyCurTile()
	{
		if (CityManager.inst.GetHighestBuildingLevelFor("war_rally") > 0 && 
			PlayerData.inst.allianceId != 0 && 
			DBManager.inst.DB_March.marchOwner.Count < PlayerData.inst.playerCityData.marchSlot)
		{
			Rally(Map.SelectedTile.Location);
		}
		else
		{
			March.MarchSystem.LocalMarchCheckType checkType = GameEngine.Instance.marchSystem.CanRally(Map.SelectedTile.Location);
			UIManager.inst.OpenPopup("SingleButtonPopup", new SingleButtonPopup.Parameter()
			                         {
				title = Utils.XLAT("id_uppercase_warning"),
				description = GameEngine.Instance.marchSystem.GetCheckTypeMsg(checkType)
			});
		}
	}

	/// <summary>
	/// Static so it can be called without the map instance; it returns silently when there is no
	/// alliance portal data. Unlike RallyCurTile, the march slot count is not part of its
	/// condition, and the dialog is opened with an energy cost of 20.
	/// </summary>
	public static void RallyAllianceBoss()
	{
		AlliancePortalData allianceBossData = DBManager.inst.DB_AlliancePortal.GetAlliancePortalData();
		if (allianceBossData == null)
			return;
		
		if (CityManager.inst.GetHighestBuildingLevelFor("war_rally") > 0 && PlayerData.inst.allianceId != 0)
		{
			UIManager.inst.OpenDlg("MarchAllocDlg",
			                       new MarchAllocDlg.Parameter()
			                       {
				location = allianceBossData.Location,
				marchType = MarchAllocDlg.MarchType.startRabRally,
				energyCost = 20,
			}, true, true, true);
		}
		else
		{
			March.MarchSystem.LocalMarchCheckType checkType = GameEngine.Instance.marchSystem.CanRally(allianceBossData.Location);
			UIManager.inst.OpenPopup("SingleButtonPopup", new SingleButtonPopup.Parameter()
			                         {
				title = Utils.XLAT("id_uppercase_warning"),
				description = GameEngine.Instance.marchSystem.GetCheckTypeMsg(checkType)
			});
		}
	}

	public void RallyToAllianceBoss()
	{
		RallyAllianceBoss();
	}
	
	/// <summary>
	/// The tile type comes from Map.SelectedTile while data lookups use target, so callers must
	/// pass the selected tile's location, as ReinforceCurTile does.
	/// </summary>
	public void Reinforce(Coordinate target)
	{
		if (DBManager.inst.DB_March.marchOwner.Count >= PlayerData.inst.playerCityData.marchSlot)
		{
			GameEngine.Instance.marchSystem.ShowMaxMarchSlotMessage();
			return;
		}
		switch (Map.SelectedTile.TileType)
		{ 
			case TileType.City:
				UIManager.inst.OpenDlg("MarchAllocDlg",
				                       new MarchAllocDlg.Parameter(){ location = target,  marchType = MarchAllocDlg.MarchType.reinforce}, true, true, true);
				break;
			case TileType.AllianceFortress:
				DB.AllianceFortressData afd = DBManager.inst.DB_AllianceFortress.GetDataByCoordinate(target);
				// Fortress capacity is loaded asynchronously and the dialog opens in the callback;
				// the free space uses GetCurrentTroopCount rather than a stored current count. A
				// MaxTroopsCount of 0 is passed on as desTroopCount -1.
				AllianceBuildUtils.LoadMaxTroopCount(afd, delegate() {
					UIManager.inst.OpenDlg("MarchAllocDlg",
					                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(afd.MaxTroopsCount == 0 ? -1 : afd.MaxTroopsCount - AllianceBuildUtils.GetCurrentTroopCount(afd)),  marchType = MarchAllocDlg.MarchType.fortressReinforce}, true, true, true);
				});
				break;
			case TileType.AllianceWarehouse:
				var warehouesData = DBManager.inst.DB_AllianceWarehouse.GetWarehouseDataByCoordinate(target);
				if (warehouesData != null)
				{
					// desTroopCount is the remaining room, e.g. 50000 max minus 32000 present
					// gives 18000; a max of 0 is sent as -1 instead.
					AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(target, TileType.AllianceWarehouse, delegate() {
						UIManager.inst.OpenDlg("MarchAllocDlg",
						                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(warehouesData.MaxTroopsCount == 0 ? -1 : warehouesData.MaxTroopsCount - warehouesData.CurrentTroopsCount),  marchType = MarchAllocDlg.MarchType.allianceCityBuild}, true, true, true);
					});
				}
				break;
			case TileType.AllianceSuperMine:
				var superMineData = DBManager.inst.DB_AllianceSuperMine.GetDataByCoordinate(target);
				if (superMineData != null)
				{
					// A super mine in COMPLETE state gets a reinforce march; any other state gets
					// a build-reinforce march. Portal and hospital below pick their type the same
					// way.
					AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(target, TileType.AllianceSuperMine, delegate() {
						UIManager.inst.OpenDlg("MarchAllocDlg",
						                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(superMineData.MaxTroopsCount == 0 ? -1 : superMineData.MaxTroopsCount - superMineData.CurrentTroopsCount),  marchType = superMineData.CurrentState == AllianceSuperMineData.State.COMPLETE ? MarchAllocDlg.MarchType.superMineReinforce : MarchAllocDlg.MarchType.superMineBuildReinforce}, true, true, true);
					});
				}
				break;
			case TileType.AlliancePortal:
				var portalData = DBManager.inst.DB_AlliancePortal.GetDataByCoordinate(target);
				if (portalData != null)
				{
					AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(target, TileType.AlliancePortal, delegate() {
						UIManager.inst.OpenDlg("MarchAllocDlg",
						                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(portalData.MaxTroopsCount == 0 ? -1 : portalData.MaxTroopsCount - portalData.CurrentTroopsCount),  marchType = portalData.CurrentState == AlliancePortalData.State.COMPLETE ? MarchAllocDlg.MarchType.alliancePortalReinforce : MarchAllocDlg.MarchType.alliancePortalBuildReinforce}, true, true, true);
					});
				}
				break;
			case TileType.AllianceHospital:
				var hospitalData = DBManager.inst.DB_AllianceHospital.GetDataByCoordinate(target);
				if (hospitalData != null)
				{
					AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(target, TileType.AllianceHospital,  delegate() {
						UIManager.inst.OpenDlg("MarchAllocDlg",
						                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(hospitalData.MaxTroopsCount == 0 ? -1 : hospitalData.MaxTroopsCount - hospitalData.CurrentTroopsCount),  marchType = hospitalData.CurrentState == AllianceHospitalData.State.COMPLETE ? MarchAllocDlg.MarchType.allianceHospitalReinforce : MarchAllocDlg.MarchType.allianceHospitalBuildReinforce}, true, true, true);
					});
				}
				break;
			case TileType.AllianceTemple:
				var templeData = DBManager.inst.DB_AllianceTemple.GetDataByCoordinate(target);
				if (templeData != null)
				{
					AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(target, TileType.AllianceTemple, delegate() {
						UIManager.inst.OpenDlg("MarchAllocDlg",
						                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(templeData.MaxTroopsCount == 0 ? -1 : templeData.MaxTroopsCount - templeData.CurrentTroopsCount),  marchType = MarchAllocDlg.MarchType.templeReinforce}, true, true, true);
					});
				}
				break;
			// Asks the server for the wonder's capacity before opening the dialog, and the dialog
			// opens even when the request fails, using the cached MaxTroopsCount.
			case TileType.Wonder:
				var tileDataWonder = PVPMapData.Instance.GetReferenceAt(target);
				Hashtable para = new Hashtable();
				para.Add("world_id", tileDataWonder.WonderData.WORLD_ID);
				RequestManager.inst.SendRequest("wonder:getWonderCapacity", para, (bool ret, object orgData) => {
					if (ret)
					{
						Hashtable data = orgData as Hashtable;
						string capacity = string.Empty;
						if (data != null && data.ContainsKey("capacity"))
						{
							capacity = data["capacity"].ToString();
						}
						if (tileDataWonder.WonderData != null && !string.IsNullOrEmpty(capacity))
						{
							int capacityNumInt;
							// A parsed capacity overwrites MaxTroopsCount and negatives are
							// clamped to 0; e.g. "-5" becomes 0, which the dialog then receives as
							// desTroopCount -1.
							if (Int32.TryParse(capacity, out capacityNumInt))
							{
								tileDataWonder.WonderData.MaxTroopsCount = capacityNumInt;
							}
							if (tileDataWonder.WonderData.MaxTroopsCount < 0)
							{
								tileDataWonder.WonderData.MaxTroopsCount = 0;
							}
						}
					}


					UIManager.inst.OpenDlg("MarchAllocDlg",
					                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(tileDataWonder.WonderData.MaxTroopsCount == 0 ? -1 : tileDataWonder.WonderData.MaxTroopsCount - tileDataWonder.WonderData.CurrentTroopsCount),  marchType = MarchAllocDlg.MarchType.wonderReinforce}, true, true, true);
				}, true);
				break;
			// Same capacity request and clamping as Wonder, with tower_id added so the server
			// answers for that tower; both open a wonderReinforce march.
			case TileType.WonderTower:
				var tileDataWonderTower = PVPMapData.Instance.GetReferenceAt(target);
				Hashtable paraTower = new Hashtable();
				paraTower.Add("world_id", tileDataWonderTower.WonderTowerData.WORLD_ID);
				paraTower.Add("tower_id", tileDataWonderTower.WonderTowerData.TOWER_ID);
				RequestManager.inst.SendRequest("wonder:getWonderCapacity", paraTower, (bool ret, object orgData) => {
					if (ret)
					{
						Hashtable data = orgData as Hashtable;
						string capacity = string.Empty;
						if (data != null && data.ContainsKey("capacity"))
						{
							capacity = data["capacity"].ToString();
						}
						if (tileDataWonderTower.WonderTowerData != null && !string.IsNullOrEmpty(capacity))
						{
							int capacityNumInt;
							if (Int32.TryParse(capacity, out capacityNumInt))
							{
								tileDataWonderTower.WonderTowerData.MaxTroopsCount = capacityNumInt;
							}
							if (tileDataWonderTower.WonderTowerData.MaxTroopsCount < 0)
							{
								tileDataWonderTower.WonderTowerData.MaxTroopsCount = 0;
							}
						}
					}
					UIManager.inst.OpenDlg("MarchAllocDlg",
		                       new MarchAllocDlg.Parameter(){ location = target, desTroopCount = (int)(tileDataWonderTower.WonderTowerData.MaxTroopsCount == 0 ? -1 : tileDataWonderTower.WonderTowerData.MaxTroopsCount - tileDataWonderTower.WonderTowerData.CurrentTroopsCount),  marchType = MarchAllocDlg.MarchType.wonderReinforce}, true, true, true);
				}, true);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The same march slot guard runs again inside Reinforce.
	/// </summary>
	public void ReinforceCurTile()
	{
		if (DBManager.inst.DB_March.marchOwner.Count >= PlayerData.inst.playerCityData.marchSlot)
		{
			GameEngine.Instance.marchSystem.ShowMaxMarchSlotMessage();
			return;
		}
		Reinforce(Map.SelectedTile.Location);
	}

	public void OccupyWonder()
	{
		if (DBManager.inst.DB_March.marchOwner.Count >= PlayerData.inst.playerCityData.marchSlot)
		{
			GameEngine.Instance.marchSystem.ShowMaxMarchSlotMessage();
			return;
		}
		UIManager.inst.OpenDlg("MarchAllocDlg",
		                       new MarchAllocDlg.Parameter(){ location = Map.SelectedTile.Location,  marchType = MarchAllocDlg.MarchType.wonderOccupy}, true, true, true);
	}

	/// <summary>
	/// Recalls whatever march the selected tile records as its MarchID.
	/// </summary>
	public void RecallFromCurTile()
	{
		long id = Map.SelectedTile.MarchID;
		GameEngine.Instance.marchSystem.Recall(id);
	}

	/// <summary>
	/// Each alliance building type stores the player's troop id in its own way: fortress through a
	/// helper, super mine as CurrentTroopId, the temple looked up by x and y, and wonders straight
	/// from the tile. A building with no data recalls nothing.
	/// </summary>
	public void RecallFromCurFortress()
	{
		switch (Map.SelectedTile.TileType)
		{
			case TileType.AllianceFortress:
				var fortressData = DBManager.inst.DB_AllianceFortress.GetDataByCoordinate(Map.SelectedTile.Location);
				if (fortressData != null)
				{
					long troopId = AllianceBuildUtils.GetMyTroopId(fortressData);
					GameEngine.Instance.marchSystem.Recall(troopId);
				}
				break;
			case TileType.AllianceWarehouse:
				var warehouseData = DBManager.inst.DB_AllianceWarehouse.GetWarehouseDataByCoordinate(Map.SelectedTile.Location);
				if (warehouseData != null)
				{
					long troopId = warehouseData.MyTroopId;
					GameEngine.Instance.marchSystem.Recall(troopId);
				}
				break;
			case TileType.AllianceSuperMine:
				var superMineData = DBManager.inst.DB_AllianceSuperMine.GetDataByCoordinate(Map.SelectedTile.Location);
				if (superMineData != null)
				{
					long troopId = superMineData.CurrentTroopId;
					GameEngine.Instance.marchSystem.Recall(troopId);
				}
				break;
			case TileType.AllianceHospital:
				var hospitalData = DBManager.inst.DB_AllianceHospital.GetDataByCoordinate(Map.SelectedTile.Location);
				if (hospitalData != null)
				{
					long troopId = hospitalData.MyTroopId;
					GameEngine.Instance.marchSystem.Recall(troopId);
				}
				break;
			case TileType.AllianceTemple:
				var templeData = DBManager.inst.DB_AllianceTemple.Get(Map.SelectedTile.Location.X, Map.SelectedTile.Location.Y);
				if (templeData != null)
				{
					long troopId = templeData.MyTroopId;
					GameEngine.Instance.marchSystem.Recall(troopId);
				}
				break;
			case TileType.Wonder:
				var wonderData = Map.SelectedTile.WonderData;
				if (wonderData != null)
				{
					long troopId = wonderData.MyTroopId;
					GameEngine.Instance.marchSystem.Recall(troopId);
				}
				break;
			case TileType.WonderTower:
				var wonderTowerData = Map.SelectedTile.WonderTowerData;
				if (wonderTowerData != null)
				{
					long troopId = wonderTowerData.MyTroopId;
					GameEngine.Instance.marchSystem.Recall(troopId);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Closes the open dialog before the scout march starts.
	/// </summary>
	public void Scout(Coordinate target)
	{
		UIManager.inst.CloseDlg(null);
		GameEngine.Instance.marchSystem.StartScout(target);
	}
	
	public void OpenScoutDlg(Coordinate target)
	{
		UIManager.inst.OpenDlg("scoutConfirmDlg",
		                       new ScoutConfirmDlg.Parameter(){ targetLoaction = target}, true, true, true);
	}

	public void ScoutCurTile()
	{
		OpenScoutDlg(Map.SelectedTile.Location);
	}
	
	public void ViewMyEncamp()
	{
		UIManager.inst.OpenPopup("MarchDetailPopUp", new MarchDetailPopUp.Parameter(){marchId = Map.SelectedTile.MarchID});
	}
	
	public void RecallMyEncamp()
	{
		GameEngine.Instance.marchSystem.Recall(Map.SelectedTile.MarchID);
	}
	
	/// <summary>
	/// Reads the location from the touch circle's parameters, not from Map.SelectedTile. The
	/// resource dialog opens only when the tile's march exists, belongs to this player and is
	/// gathering; every other case shows the kingdom info popup.
	/// </summary>
	public void OnShowTileInfo()
	{
		TileData td = PVPMapData.Instance.GetTileAt(KingdomTouchCircle.Instance.Para.tData.Location);
		MarchData md = DBManager.inst.DB_March.Get(td.MarchID);
		if(md == null ||
		   md != null && md.ownerUid != PlayerData.inst.uid ||
		   md != null && md.state != MarchData.MarchState.gathering)
		{
			UIManager.inst.OpenPopup("InfoKingdom", new InfoKingdom.Parameter());
			return;
		}
		UIManager.inst.OpenDlg("ResourceInfoDlg", new ResourceTileDlg.Parameter{location = KingdomTouchCircle.Instance.Para.tData.Location}, true, true, true);
	}

	public void OnDigsiteInfo()
	{
		UIManager.inst.OpenPopup("HelpPopup", new HelpPopup.Parameter{id = "help_treasure_map"});
	}

	/// <summary>
	/// The game mode changes inside the cloud-cover callback, so the switch to city mode happens
	/// only after the cloud has covered the screen.
	/// </summary>
	private void ShowCity()
	{
		UIManager.inst.Cloud.CoverCloud( () => {
			GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.CityMode;
		});
	}
}
