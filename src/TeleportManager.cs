/*
 * Relocates the player's city on the world map and plays the relocation effects for any city whose
 * location changes. The public entry points (alliance invite, fortress, kingdom) store a mode, a
 * target coordinate and a wonder-area flag. SwitchUI then brings the view to the PVP map, and
 * OnEnterKingdomBlock picks a nearby empty tile there and enters teleport mode. Separately,
 * Initialize subscribes to a "teleport" push and to city DB changes. A changed location moves the
 * camera, plays the source and target effects, and after TELEPORT_DELAY removes them and shows the
 * city's tiles again. The three target fields are shared between an entry point and the later
 * OnEnterKingdomBlock callback, so a second entry before the block arrives overwrites them.
 */
using DB;
using System.Collections;
using UI;
using UnityEngine;
using System;

/// <summary>
/// Teleport manager.
/// 
/// 管理城堡搬家流程，监听DB数据的改变，处理传送，国内传送，飞机传送
/// </summary>
public class TeleportManager
{
	private TeleportManager()
	{

	}

	/// <summary>
	/// Seconds between starting the source and target effects and the delayed step that deletes
	/// them, clears the teleporting flag and plays the smoke.
	/// </summary>
	public const float TELEPORT_DELAY = 3f;
    /// <summary>
    /// Created lazily by Instance; the constructor is private, so Instance is the only way to
    /// obtain the object.
    /// </summary>
    private static TeleportManager m_Instance = null;

	/// <summary>
	/// Written by each entry point and read only when OnEnterKingdomBlock runs, which may be much
	/// later, after a server reply or a map load.
	/// </summary>
	private TeleportMode m_TeleportMode;
	private Coordinate m_TeleportLocation;
    /// <summary>
    /// Passed to the empty-tile search: true lets the chosen tile lie in the wonder area.
    /// </summary>
    private bool m_IgnoreWonderArea;

    public static TeleportManager Instance
    {
        get
        {
			if(m_Instance == null)
            {
                m_Instance = new TeleportManager();
            }
			return m_Instance;
        }
    }

    /// <summary>
    /// Returns true whenever triggerClearAway is set, whatever clearAway holds. Values 1, 2 and 3
    /// each queue a different popup, and any other value queues nothing but still returns true.
    /// Callers treat true as "stop handling this change".
    /// </summary>
    public bool CheckCityState()
    {
        CityData cityData = PlayerData.inst.playerCityData;
        if (cityData.triggerClearAway)
        {
            switch (cityData.clearAway)
            {
                case 1:
                    UIManager.inst.priorityPopupQueue.OpenPopup ("Teleport/RebuildPopup", null, 4);
                    break;
                case 2:
                    UIManager.inst.priorityPopupQueue.OpenPopup ("Teleport/SendBackPopup", null, 4);
                    break;
                case 3:
                    UIManager.inst.priorityPopupQueue.OpenPopup ("Teleport/ForceBackPopup", null, 4);
                    break;
                default:
                    break;
            }
            return true;
        }

        return false;
    }

	/// <summary>
	/// 初始化建立DB数据监听逻辑 建立
	/// </summary>
	public void Initialize()
	{
		// Dispose removes exactly the two handlers added here, so the two calls must be paired to
		// avoid duplicate or leftover subscriptions.
		MessageHub.inst.GetPortByAction ("teleport").AddEvent (OnPushTeleport);
        DBManager.inst.DB_City.onDataChanged += OnCityDataChanged;
    }

	public void Dispose()
	{
		MessageHub.inst.GetPortByAction ("teleport").RemoveEvent (OnPushTeleport);
        DBManager.inst.DB_City.onDataChanged -= OnCityDataChanged;
    }

	private void OnPushTeleport(object data)
	{
		// The push payload is ignored; every teleport push only refreshes watchtower data.
		WatchtowerUtilities.Update ();
    }

    /// <summary>
    /// Raises the city data changed event.
    /// 
    /// 监听DB城市数据，主要监听修改了位置之后的数据
    /// </summary>
    /// <param name="cityid">Cityid.</param>
    private void OnCityDataChanged(long cityid)
    {
        // For the player's own city a pending clear-away state wins: its popup opens and the
        // return leaves isLocationChanged set, so the move is not handled on this event.
        if(cityid == PlayerData.inst.playerCityData.cityId)
        {
            if (CheckCityState())
            {
                //如果是自己城市，并且需要处理城堡修整，返回要修整state
                return;
            }
        }

        DB.CityData data = DBManager.inst.DB_City.Get(cityid);
        if (data != null && data.isLocationChanged)
        {
			// The flag is cleared before handling, so a later change event for the same city does
			// nothing unless the flag is set again.
			data.isLocationChanged = false;
		    if(data.cityId == PlayerData.inst.cityId)
            {
				//PlayerData的cityId是与MapServer同步的，如果不一致则指的是其他城市
                UIManager.inst.CloseAllPopup();
                UIManager.inst.CloseDlg();

                // Outside the world map, the mode switch, camera jump and effects run inside the
                // cloud-cover callback, hidden behind it. Already on the map, the same steps run
                // at once.
                if(GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.PVPMode)
                {
                    UIManager.inst.Cloud.CoverCloud(() =>
                    {
                        GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.PVPMode;
                        PVPSystem.inst.Map.CurrentKXY = data.cityLocation;
                        PVPSystem.inst.Map.GotoLocation(data.cityLocation);
                        PlayTeleprotMovie(data);
                    });
                }
                else
                {
                    PVPSystem.inst.Map.CurrentKXY = data.cityLocation;
                    PVPSystem.inst.Map.GotoLocation(data.cityLocation);
                    PlayTeleprotMovie(data);
                }
            }
            else //其他城市会切地图有传送特效 发生传送后在世界地图显示传送特效
            {
                // Another city's move is shown only while the world map is active; otherwise only
                // the flag is cleared.
                if (GameEngine.Instance.CurrentGameMode == GameEngine.GameMode.PVPMode)
                {
                    PlayTeleprotMovie(data);
                }
			}
        }
    }

    private void PlayTeleprotMovie(CityData cityData)
    {
        // Stays true for TELEPORT_DELAY seconds and is reset inside the delayed callback.
        cityData.teleporting = true;
        long startId = 0, endId = 0;
        // With triggerAntiClearAway set no source effect plays and startId stays 0.
        if (!cityData.triggerAntiClearAway)
        {
            // PlayVisualEffectAtLocation returns 0 for a location outside the clipped viewport, so
            // either id can be 0 when deleted later.
            startId = PlayVisualEffectAtLocation("Prefab/VFX/fx_teleport_source", cityData.lastCityLocation);
        }
        endId = PlayVisualEffectAtLocation("Prefab/VFX/fx_teleport_target", cityData.cityLocation);
		// The destination tile stays hidden during the delay; ClearWasCityFlag shows it again.
		PVPTile tile = PVPMapData.Instance.GetPVPTile(cityData.cityLocation);
		if(tile != null)
		{
			tile.Hide();
		}
	    //由于是加入队列需要等其他播放完再切地图所以要延迟
	    Utils.ExecuteInSecs(TELEPORT_DELAY, () =>
        {
            VfxManager.Instance.Delete(startId);
            VfxManager.Instance.Delete(endId);
            cityData.teleporting = false;
            var cityLoc = cityData.cityLocation;
            // These are the city tile and three neighbours. For X 10, Y 20 they are (10,20),
            // (9,21), (11,21) and (10,22); each has WasCity cleared and is shown.
            var locLT = new Coordinate(cityLoc.K, cityLoc.X-1, cityLoc.Y+1);
            var locRT = new Coordinate(cityLoc.K, cityLoc.X+1, cityLoc.Y+1);
            var locB = new Coordinate(cityLoc.K, cityLoc.X, cityLoc.Y+2);
            ClearWasCityFlag(cityLoc);
            ClearWasCityFlag(locLT);
            ClearWasCityFlag(locRT);
            ClearWasCityFlag(locB);
            // Smoke and sound are skipped if the player left the world map during the delay.
            if (GameEngine.Instance.CurrentGameMode == GameEngine.GameMode.PVPMode)
            {
                PlayVisualEffectAtLocation("Prefab/VFX/fx_teleport_smoke", cityData.cityLocation);
                PlaySoundEffectAtLocation("sfx_teleport", cityData.cityLocation);

            }
        });
	}

    /// <summary>
    /// A coordinate with no tile data is skipped.
    /// </summary>
    private void ClearWasCityFlag(Coordinate location)
    {
        TileData tile = PVPMapData.Instance.GetTileAt(location);
        if (tile != null)
        {
            tile.WasCity = false;
            tile.Show();
        }
    }

    /// <summary>
    /// The sound plays only when the tile's pixel position lies inside the map's clip viewport;
    /// passing true to Rect.Contains also accepts rects with negative width or height.
    /// </summary>
    private static void PlaySoundEffectAtLocation(string sfxName, Coordinate location)
    {
        Rect viewport = PVPSystem.inst.Map.GetClipViewport();
        Vector3 pos = PVPMapData.ConvertTileKXYToPixelPosition(location);
        if (viewport.Contains(pos, true))
        {
            AudioManager.Instance.PlaySound(sfxName, false);
        }
    }

    /// <summary>
    /// Returns 0 when the tile is off screen. Otherwise the effect is parented to the map
    /// transform, its local position is set to the tile's pixel position, and its id is returned
    /// for later deletion.
    /// </summary>
    private long PlayVisualEffectAtLocation(string vfxName, Coordinate location)
    {
        long vfxId = 0;
        Rect viewport = PVPSystem.inst.Map.GetClipViewport();
        Vector3 pos = PVPMapData.ConvertTileKXYToPixelPosition(location);
        if (viewport.Contains(pos, true))
        {
            vfxId = VfxManager.Instance.CreateAndPlay(vfxName, PVPSystem.inst.Map.transform);
            var keepOutVfx = VfxManager.Instance.Get(vfxId);
            keepOutVfx.gameObject.transform.localPosition = pos;
        }

        return vfxId;
    }


    /// <summary>
    /// 主城传送：传送带传送
    /// </summary>
    public void OnInviteTeleport(TeleportMode teleportMode)
	{
		// The mode is stored before the alliance check, so it changes even when only the warning
		// box opens.
		m_TeleportMode = teleportMode;
		
		AllianceData allianceData = PlayerData.inst.allianceData;
		if (allianceData != null)
		{
			// Only ALLIANCE_TELEPORT allows the wonder area; any other mode passed here does not.
			m_IgnoreWonderArea = teleportMode == TeleportMode.ALLIANCE_TELEPORT;
			System.Collections.Hashtable param = new System.Collections.Hashtable ();
			param ["alliance_id"] = PlayerData.inst.allianceId;//联盟id
			MessageHub.inst.GetPortByAction ("Alliance:getAllianceMemberInfo").SendRequest (param, (bool noError, object result) =>
			 {                
                // The target is the city of the alliance creator, looked up after the member info
                // request returns. A failed request or a creator's city not known starts no teleport.
                if (!noError)
                {
                    return;
                }
                // The creator id is read from PlayerData when the reply arrives, not from the
                // allianceData read before the request.
                CityData cityData = DBManager.inst.DB_City.GetByUid (PlayerData.inst.allianceData.creatorId);
                if (cityData == null)
                {
                    return;
                }
				m_TeleportLocation = cityData.cityLocation;				
				SwitchUI ();
			}, true);
		}
		else
		{
			// Without an alliance, a one-button warning opens and the stored location and wonder
			// flag keep their previous values.
			MessageBoxWith1Button.Parameter param = new MessageBoxWith1Button.Parameter ();
			param.Title = Utils.XLAT ("id_uppercase_warning");
			param.Content = Utils.XLAT ("alliance_teleport_not_in_alliance_warning");
			param.Okay = Utils.XLAT ("id_uppercase_okay");
			param.OkayCallback = null;
			UIManager.inst.OpenPopup ("MessageBoxWith1Button", param);
		}
	}

	public void OnFortressTeleport(TeleportMode teleportMode)
	{
		m_TeleportMode = teleportMode;

        string fortressBuildingId = "alliance_fortress";
        AllianceBuildingStaticInfo info = ConfigManager.inst.DB_AllianceBuildings.Get(fortressBuildingId);
        // Looks up the player's alliance building configured as "alliance_fortress". With no
        // fortress data only the mode is stored and nothing else happens.
        AllianceFortressData fortressData = DBManager.inst.DB_AllianceFortress.GetMyFortressDataByBuildingConfigId(info.internalId);
		if (fortressData != null)
		{

			// Fortress teleports always allow the wonder area.
			m_IgnoreWonderArea = true;
			m_TeleportLocation = fortressData.Location;
			
			SwitchUI ();
		}
	}
	
	/// <summary>
	/// 联盟战士兵使用国内传送券
	/// </summary>
	/// <param name="cloud">If set to <c>true</c> cloud.</param>
	public void OnKingdomTeleport(TeleportMode teleportMode, Coordinate targetLocation, bool cloud = true)
	{
		m_TeleportMode = teleportMode;
		m_TeleportLocation = targetLocation;
		// Kingdom teleports never allow the wonder area. Passing cloud as false makes the switch
		// to the map happen without the cloud cover.
		m_IgnoreWonderArea = false;
		
		SwitchUI (cloud);
	}

	/// <summary>
	/// 开启国内传送UI
	/// </summary>
	private void SwitchUI(bool cloud = true)
	{
		// There are three paths. Off the map, the mode is switched and the code waits for the
		// block. On the map with a target block that must be requested, the camera moves and the
		// code waits. Otherwise the block is already loaded and OnEnterKingdomBlock runs directly.
		// In both waiting paths the manual blocker stays up until that callback hides it.
		if (GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.PVPMode)
		{
            if (cloud)
            {
                UIManager.inst.Cloud.CoverCloud(() =>
                {
                    UIManager.inst.ShowManualBlocker();
                    GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.PVPMode;
                    PVPMapData.Instance.onEnterKingdomBlock += OnEnterKingdomBlock;
                    PVPSystem.inst.Map.GotoLocation(m_TeleportLocation); //进入世界后响应需要传送的mode 
                });
            }
            else
            {
                UIManager.inst.ShowManualBlocker();
                GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.PVPMode;
                PVPMapData.Instance.onEnterKingdomBlock += OnEnterKingdomBlock;
                PVPSystem.inst.Map.GotoLocation(m_TeleportLocation); //进入世界后响应需要传送的mode 
            }
		}
		else
		{
			if (PVPMapData.Instance.NeedRequestEnterKingdom(m_TeleportLocation))
			{
				UIManager.inst.ShowManualBlocker();
				PVPMapData.Instance.onEnterKingdomBlock += OnEnterKingdomBlock;
				PVPSystem.inst.Map.CurrentKXY = m_TeleportLocation;
				PVPSystem.inst.Map.GotoLocation(m_TeleportLocation);
            }
			else
			{
				OnEnterKingdomBlock();
            }
		}

		// Runs immediately on every path, before the cloud callback or the block arrives.
		UIManager.inst.CloseDlg();//关闭Dialog
    }

	private void OnEnterKingdomBlock()
	{
		UIManager.inst.HideManualBlocker();
		// Unsubscribing first makes the handler one-shot per SwitchUI call. When SwitchUI calls it
		// directly, removing a handler that was never added has no effect.
		PVPMapData.Instance.onEnterKingdomBlock -= OnEnterKingdomBlock;
		// If no empty tile is found, teleport mode is not entered.
		TileData tileData = PVPMapData.Instance.GetNearEmptyTileForCity(m_TeleportLocation, m_IgnoreWonderArea);
		if (tileData != null)
		{
			// Teleport mode starts on the empty tile found near the target, not necessarily on
			// m_TeleportLocation itself.
			PVPSystem.inst.Map.EnterTeleportMode(tileData.Location, m_TeleportMode);
			Coordinate kingdomKXY = tileData.Location;
			kingdomKXY.Y += 1;//进入后定位到准备城站的下方
			PVPSystem.inst.Map.GotoLocation (kingdomKXY);
		}
	}
}
