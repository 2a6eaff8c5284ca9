/*
 * Builds and holds one shared lookup table for the radial buttons shown on kingdom map tiles and
 * cities. Each string key maps to a CityCircleBtnPara holding an atlas, an icon sprite name, a
 * label key and, for most entries, an EventDelegate to run. The table starts empty: callers get
 * the object through Instance, must call Create to fill it, and then read entries by key through
 * CircleBtnPair. Create clears the table before refilling it. Most handlers are bound by method
 * name to PVPSystem.inst or its Map, read at the moment Create runs.
 */
using System;
using UI;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class KingdomCircleBtnCollection
{
    /// <summary>
    /// Created on the first read of Instance and never reset by this class.
    /// </summary>
    private static KingdomCircleBtnCollection _instance;

    /// <summary>
    /// Keys mix naming styles ("joinKingdom", "enter_city", "troopdetail"), so callers must spell
    /// each key exactly as it is added in Init.
    /// </summary>
    private Dictionary<string, CityCircleBtnPara> circleBtnPair = new Dictionary<string, CityCircleBtnPara>();

    /// <summary>
    /// The constructor leaves the table empty; only Create fills it.
    /// </summary>
    public KingdomCircleBtnCollection()
    {

    }

    public static KingdomCircleBtnCollection Instance
    {
        get
        {
            // The first read creates the instance; later reads return the same object.
            if (_instance == null)
            {
                _instance = new KingdomCircleBtnCollection();
                if (_instance == null)
                {
                    throw new ArgumentException("lost of CircleBtnCollection");
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns the dictionary itself rather than a copy, so any change a caller makes is seen by
    /// every other user of Instance.
    /// </summary>
    public Dictionary<string, CityCircleBtnPara> CircleBtnPair
    {
        get
        {
            return circleBtnPair;
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a key that is already present, so Init only works
    /// on an empty table; Create clears it first for that reason.
    /// </summary>
    private void Init()
    {
        // Several keys share one icon and label but run different handlers. For example, dig,
        // occupyTile and gatherresource all show icon_kingdom_occupy with kingdom_tile_occupy, yet
        // they call DigCurTile, EncampCurTile and GatherCurTile.
        circleBtnPair.Add("dig", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_occupy", "kingdom_tile_occupy", new EventDelegate(PVPSystem.inst, "DigCurTile")));
        // A null delegate means this table stores no click action for the entry; troopspeedup
        // below is built the same way.
        circleBtnPair.Add("troopdetail", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "march_troops", null));
        circleBtnPair.Add("troopcallback", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_call_back", "march_callback", new EventDelegate(PVPSystem.inst, "RecallFromCurTile")));
        circleBtnPair.Add("troopspeedup", new CityCircleBtnPara(AtlasType.Gui_2, "icon_city_speedup", "march_speedup", null));
        circleBtnPair.Add("teleport", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_teleport", "kingdom_tile_teleport", new EventDelegate(PVPSystem.inst, "Teleport2CurTile")));
        circleBtnPair.Add("crossteleport", new CityCircleBtnPara(AtlasType.Gui_2, "icon_invade_other_kingdoms", "id_invade", new EventDelegate(PVPSystem.inst, "KingdomTeleport")));
        circleBtnPair.Add("crossbackteleport", new CityCircleBtnPara(AtlasType.Gui_2, "icon_return_self_kingdom", "id_return_home", new EventDelegate(PVPSystem.inst, "KingdomTeleportBack")));
        circleBtnPair.Add("joinKingdom", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom", "id_join_kingdom", new EventDelegate(PVPSystem.inst, "BeginnerTeleport")));
        circleBtnPair.Add("occupyTile", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_occupy", "kingdom_tile_occupy", new EventDelegate(PVPSystem.inst, "EncampCurTile")));
        circleBtnPair.Add("inviteTeleport", new CityCircleBtnPara(AtlasType.Gui_2, "city_info", "id_teleport_invitation", new EventDelegate(PVPSystem.inst, "OnInviteTeleport")));
        circleBtnPair.Add("gatherresource", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_occupy", "kingdom_tile_occupy", new EventDelegate(PVPSystem.inst, "GatherCurTile")));
        circleBtnPair.Add("gatherSuperMine",
            new CityCircleBtnPara(AtlasType.Gui_2, "icon_alliance_mining", "id_gather", new EventDelegate(PVPSystem.inst, "GatherCurTile")));
        // Uses the longer constructor: no delegate, the false flag, and a message. The message is
        // formatted here with 5 and 6 filled into the localized text, so the language active when
        // Create runs is fixed into it until Create is called again.
        circleBtnPair.Add("teleportOtherKingdom",
            new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom", "id_join_kingdom", null, false, string.Format(
                ScriptLocalization.Get("toast_teleport_change_kingdom_conditions", true), 5, 6), null, null));
        // The gray-icon entries pass false and, except this one, a plain string key such as
        // "teleport_no_mountain" in the slot where teleportOtherKingdom passes already formatted
        // text. This entry passes null there.
        circleBtnPair.Add("occupyOtherKingdom", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_occupy_gray", "kingdom_tile_occupy", null, false, null, null, null));
        circleBtnPair.Add("teleport2Mountain", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_teleport_gray", "kingdom_tile_teleport", null, false, "teleport_no_mountain", null, null));
        circleBtnPair.Add("occupyMountain", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_occupy_gray", "kingdom_tile_occupy", null, false, "occupy_no_mountain", null, null));
        circleBtnPair.Add("teleport2Water", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_teleport_gray", "kingdom_tile_teleport", null, false, "teleport_no_water", null, null));
        circleBtnPair.Add("occupyWater", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_occupy_gray", "kingdom_tile_occupy", null, false, "occupy_no_water", null, null));
        // Passes only six arguments and leaves off the last two that the neighbouring entries give
        // as null.
        circleBtnPair.Add("occupyWonder", new CityCircleBtnPara(AtlasType.Gui_2    , "icon_kingdom_occupy_gray"     , "kingdom_tile_occupy"      , null                            , false                , "occupy_no_wonder"  ));
        // Unlike the name-bound entries, this one and ownerBoost wrap an inline anonymous method
        // that opens a dialog by its resource path.
        circleBtnPair.Add("ownerProfile", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_mycity_profile", new EventDelegate(delegate ()
        {
            UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlg", null, true, true, true);
        })));
        circleBtnPair.Add("ownerBoost", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_city_boost", "id_city_buff", new EventDelegate(delegate ()
        {
            UIManager.inst.OpenDlg("Boost/BoostMenu", null, true, true, true);
        })));
        circleBtnPair.Add("enter_city", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_enter_city", "kingdom_city_mycity_enter", new EventDelegate(PVPSystem.inst, "ShowCity")));
        // allyProfile runs ReinforceCurTile, the same handler as allyReinforce; only the icon and
        // label differ.
        circleBtnPair.Add("allyProfile", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(PVPSystem.inst, "ReinforceCurTile")));
        circleBtnPair.Add("allyReinforce", new CityCircleBtnPara(AtlasType.Gui_2, "icon_reinforce", "kingdom_city_player_reinforcement", new EventDelegate(PVPSystem.inst, "ReinforceCurTile")));
        circleBtnPair.Add("zhanlingWonder", new CityCircleBtnPara(AtlasType.Gui_2, "icon_reinforce", "kingdom_tile_occupy", new EventDelegate(PVPSystem.inst, "OccupyWonder")));
        // Bound to PVPSystem.inst.Map rather than PVPSystem.inst, so the named method has to exist
        // on the Map object; the gve and takeBackFortress entries below work the same way.
        circleBtnPair.Add("allyTradeKingdom", new CityCircleBtnPara(AtlasType.Gui_2, "icon_trading", "kingdom_city_player_trade", new EventDelegate(PVPSystem.inst.Map, "OnTrade")));
        // enemyProfile and enemyScout both run ScoutCurTile, as do enemyEncampInfo and
        // enemyEncampScout further down.
        circleBtnPair.Add("enemyProfile", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(PVPSystem.inst, "ScoutCurTile")));
        circleBtnPair.Add("enemyScout", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_scout", "kingdom_city_player_scout", new EventDelegate(PVPSystem.inst, "ScoutCurTile")));
        circleBtnPair.Add("enemyRally", new CityCircleBtnPara(AtlasType.Gui_2, "icon_rally", "kingdom_city_player_rally", new EventDelegate(PVPSystem.inst, "RallyCurTile")));
        circleBtnPair.Add("enemyAllianceBossRally", new CityCircleBtnPara(AtlasType.Gui_2, "icon_rally", "kingdom_city_player_rally", new EventDelegate(PVPSystem.inst, "RallyToAllianceBoss")));
        // enemyAttack and enemyFortressAttack are identical apart from their keys.
        circleBtnPair.Add("enemyAttack", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_attack", "kingdom_city_player_attack", new EventDelegate(PVPSystem.inst, "AttackCurTile")));
        circleBtnPair.Add("enemyFortressAttack", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_attack", "kingdom_city_player_attack", new EventDelegate(PVPSystem.inst, "AttackCurTile")));
        circleBtnPair.Add("encampInfo", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_view_army", "kingdom_encamp_troops", new EventDelegate(PVPSystem.inst, "ViewMyEncamp")));
        circleBtnPair.Add("encampRecall", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_back_city", "kingdom_encamp_return", new EventDelegate(PVPSystem.inst, "RecallMyEncamp")));
        circleBtnPair.Add("enemyEncampInfo", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(PVPSystem.inst, "ScoutCurTile")));
        circleBtnPair.Add("enemyEncampScout", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_scout", "kingdom_city_player_scout", new EventDelegate(PVPSystem.inst, "ScoutCurTile")));
        circleBtnPair.Add("enemyEncampAttack", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_attack", "kingdom_city_player_attack", new EventDelegate(PVPSystem.inst, "AttackCurTile")));
        circleBtnPair.Add("resTileInfo", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_description", "kingdom_resource_info", new EventDelegate(PVPSystem.inst, "OnShowTileInfo")));

        circleBtnPair.Add("digsiteInfo", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_description", "kingdom_resource_info", new EventDelegate(PVPSystem.inst, "OnDigsiteInfo")));
        circleBtnPair.Add("gveCampInfo", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_description", "kingdom_resource_info", new EventDelegate(PVPSystem.inst.Map, "OnShowGveInfo")));
        circleBtnPair.Add("gveFallenKnight", new CityCircleBtnPara(AtlasType.Gui_2, "icon_fallen_knight", "event_fallen_knight_name", new EventDelegate(PVPSystem.inst.Map, "OnShowFallenKnight")));
        circleBtnPair.Add("gveCampAttack", new CityCircleBtnPara(AtlasType.Gui_2, "icon_dragon_stats", "kingdom_city_player_attack", new EventDelegate(PVPSystem.inst.Map, "OnGveAttack")));
        circleBtnPair.Add("takeBackFortress", new CityCircleBtnPara(AtlasType.Gui_2, "icon_dragon_stats", "id_uppercase_deconstruct", new EventDelegate(PVPSystem.inst.Map, "OnTakeBackFortress")));
        // The build, guard and repair fortress buttons all run ReinforceCurTile and differ only in
        // icon and label, while demolish runs AttackCurTile.
        circleBtnPair.Add("buildfortress", new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_construct", "id_construct", new EventDelegate(PVPSystem.inst, "ReinforceCurTile")));
        circleBtnPair.Add("guardfortress", new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_guard", "id_garrison", new EventDelegate(PVPSystem.inst, "ReinforceCurTile")));
        circleBtnPair.Add("repairfortress", new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_repair", "id_repair", new EventDelegate(PVPSystem.inst, "ReinforceCurTile")));
        circleBtnPair.Add("demolishfortress", new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_demolish", "id_demolish", new EventDelegate(PVPSystem.inst, "AttackCurTile")));
        // Separate from troopcallback: it has the same icon and label but calls
        // RecallFromCurFortress instead of RecallFromCurTile.
        circleBtnPair.Add("fortresstroopcallback", new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_call_back", "march_callback", new EventDelegate(PVPSystem.inst, "RecallFromCurFortress")));
    }

    /// <summary>
    /// Rebuilds the whole table. Call it before any lookup, and call it again to pick up a new
    /// PVPSystem.inst, Map or language, because those are read only during Init.
    /// </summary>
    public void Create()
    {
        // Clearing has to come before Init, or the Add calls would throw on the keys that are
        // already present.
        CircleBtnPair.Clear();
        Init();
    }
}
