// The world map's prefabs: the map with its tile selector, tiles (the static tiles with their
// effect), monster stands, banners, zone borders, mini map slices, the alliance badge effects, the
// placement markers, the scout confirmation and the trade popup.
using UnityEngine;

public static partial class Program
{
	static void RegisterWorldMapPrefabs()
	{
		// Every prefab in both folders gets a PVETile.
		Resources.RegisterFolder("Prefab/Tiles/", typeof(PVETile));
		Resources.RegisterFolder("Prefab/Default/", typeof(PVETile));
		// PVPSelector is added to the object that the PVPSystem prefab's TileHight field points
		// at.
		Resources.AddToPrefab(Prefab<PVPSystem>("Prefab/Kingdom/PVPSystem").TileHight, typeof(PVPTileSelector));
		// This static tile is also inside the Tiles folder. It is registered again by its own path
		// so that the fx_static child, with its particle sorting and static-tile effect
		// components, can be added to it.
		Resources.AddPart(Resources.RegisterPrefab("Prefab/Tiles/tiles_static_1", typeof(PVETile)), "fx_static", typeof(ParticleSortingOrderModifier), typeof(StaticTileVFX));
		// Monster stands carry PVEMonsterTile on top of PVETile.
		Resources.RegisterPrefab("Prefab/Kingdom/MONSTER_TEST_0", typeof(PVETile), typeof(PVEMonsterTile));
		Resources.RegisterPrefab("Prefab/Kingdom/WORLD_BOSS", typeof(PVETile), typeof(PVEMonsterTile));
		// Thirteen names, each building a path such as "Prefab/Kingdom/PVPCityBanner".
		foreach (string banner in new[] { "City", "Encounter", "Resource", "Fortress", "StoreHouse", "SuperMine", "Portal", "Camp", "Hospital", "Temple", "WorldBoss", "WonderTower", "Digsite" })
		{
			Resources.RegisterPrefab("Prefab/Kingdom/PVP" + banner + "Banner", typeof(SpriteBanner));
		}
		Resources.RegisterPrefab("Prefab/Kingdom/PVPSpriteIndicator", typeof(ResSpriteIndicator));
		// The fixed border and the dynamic border each get their own ZoneBorderMesh.
		Resources.RegisterPrefab("Prefab/Kingdom/FORTRESS_BORDER", typeof(ZoneBorderMesh));
		Resources.RegisterPrefab("Prefab/Kingdom/FORTRESS_BORDER_DYNAMIC", typeof(ZoneBorderMesh));
		Resources.RegisterPrefab("Prefab/Kingdom/MiniMap/MiniMapKingdom", typeof(MiniMapController));
		Resources.RegisterPrefab("Prefab/UI/Dialogs/scoutConfirmDlg", typeof(ScoutConfirmDlg));
		Resources.RegisterPrefab(UI.UIManager.POPUP_ROOT + "AllianceSendTradePopup", typeof(AllianceSendResources));
		// Each entry of PATTERN_SPRITES gives one effect prefab at "Prefab/VFX/fx_" plus the
		// entry, so the effects follow that array.
		foreach (string pattern in PVPAllianceSymbol.PATTERN_SPRITES)
		{
			Resources.RegisterPrefab("Prefab/VFX/fx_" + pattern, typeof(ParticleScaler));
		}
		Resources.RegisterPrefab("Prefab/Kingdom/TELEPORT_HIGHLIGHT", typeof(TeleportHighlight));
		Resources.RegisterPrefab("Prefab/Kingdom/ALLIANCE_TURRET", typeof(AllianceTurretHighlight));
		Resources.RegisterPrefab("Prefab/Kingdom/SINGLE_CAST_SPELL", typeof(SingleCastSpellDialog));
		Resources.RegisterPrefab("Prefab/Kingdom/SPELL_RANGE", typeof(SpellRangeHighlight));
		Resources.RegisterPrefab("Prefab/Kingdom/SINGLE_CAST_SPELL_SELECTION", typeof(SingleCastSpellSelection));
	}
}
