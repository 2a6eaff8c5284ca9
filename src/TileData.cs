using System.Collections;
using UnityEngine;

/// <summary>
/// One tile of the world map, owned by its block: what the server says is on it (type, tileset
/// id, owner, alliance, city, march, the anchor of a multi-tile object) and its view, a PVPTile
/// made when the tile is shown. A tile the server says nothing about is empty terrain.
/// </summary>
public class TileData
{
	/// <summary>
	/// Whether a spell being aimed can target the tile; the view twinkles the tile accordingly.
	/// </summary>
	public enum SpellAbleState
	{
		SpellAbleNone,
		SpellAbleFalse,
		SpellAbleTrue
	}

	private BlockData m_Container;
	private Coordinate m_Location;
	private WorldCoordinate m_WorldLocation;
	private Vector3 m_Position;
	private PVPTile m_TileView;
	private bool m_IsShown;
	private SpellAbleState m_SpellAbleState = SpellAbleState.SpellAbleNone;

	private TileType m_TileType = TileType.Terrain;
	private long m_TileID = PVPMapData.BlankID;
	private int m_ReferenceX = -1;
	private int m_ReferenceY = -1;
	private long m_OwnerID;
	private long m_AllianceID;
	private long m_CityID;
	private int m_ResourceId;
	private long m_MarchID;
	private PVPFortressBorder m_FortressBorder;

	public TileData(BlockData container, Coordinate location)
	{
		m_Container = container;
		m_Location = location;
		m_WorldLocation = PVPMapData.ConvertTileKXYToWorldCoordinate(location);
		m_Position = PVPMapData.ConvertTileKXYToPixelPosition(location);
	}

	public BlockData Container
	{
		get { return m_Container; }
	}

	public Coordinate Location
	{
		get { return m_Location; }
	}

	public WorldCoordinate WorldLocation
	{
		get { return m_WorldLocation; }
	}

	/// <summary>
	/// The tile's place in map pixels, local to the map.
	/// </summary>
	public Vector3 Position
	{
		get { return m_Position; }
	}

	/// <summary>
	/// The view, while the tile is shown; null otherwise.
	/// </summary>
	public PVPTile TileView
	{
		get { return m_TileView; }
	}

	public bool IsShown
	{
		get { return m_IsShown; }
	}

	public TileType TileType
	{
		get { return m_TileType; }
	}

	/// <summary>
	/// The tileset id that draws the tile.
	/// </summary>
	public long TileID
	{
		get { return m_TileID; }
	}

	/// <summary>
	/// The anchor tile of the multi-tile object this tile is part of; -1 when it is part of none.
	/// </summary>
	public int ReferenceX
	{
		get { return m_ReferenceX; }
	}

	public int ReferenceY
	{
		get { return m_ReferenceY; }
	}

	/// <summary>
	/// True for the parts of a multi-tile object other than its anchor: they draw as blank.
	/// </summary>
	public bool UseReference
	{
		get { return m_ReferenceX != -1 && m_ReferenceY != -1 && (m_ReferenceX != m_Location.X || m_ReferenceY != m_Location.Y); }
	}

	public long OwnerID
	{
		get { return m_OwnerID; }
	}

	public long AllianceID
	{
		get { return m_AllianceID; }
	}

	public long CityID
	{
		get { return m_CityID; }
	}

	/// <summary>
	/// The config or DB id of what stands on the tile (monster, boss, festival visitor, ...).
	/// </summary>
	public int ResourceId
	{
		get { return m_ResourceId; }
	}

	/// <summary>
	/// The march that occupies the tile (gathering, encamped); 0 for none.
	/// </summary>
	public long MarchID
	{
		get { return m_MarchID; }
	}

	/// <summary>
	/// Set while a city that stood here teleported away: the tile stays hidden until the teleport
	/// effect has played and the flag is cleared.
	/// </summary>
	public bool WasCity { get; set; }

	/// <summary>
	/// Empty terrain: nothing stands on it and it belongs to no larger object.
	/// </summary>
	public bool IsEmpty
	{
		get { return m_TileType == TileType.Terrain && m_ReferenceX == -1 && m_ReferenceY == -1 && m_OwnerID == 0; }
	}

	/// <summary>
	/// A place of the map lattice inside its kingdom.
	/// </summary>
	public bool IsValid()
	{
		return m_Location.K > 0
			&& m_Location.X >= 0 && m_Location.X < PVPMapData.TilesPerKingdom.x
			&& m_Location.Y >= 0 && m_Location.Y < PVPMapData.TilesPerKingdom.y
			&& ((m_Location.X + m_Location.Y) & 1) == 0;
	}

	/// <summary>
	/// True while the city on the tile plays its teleport.
	/// </summary>
	public bool Teleporting
	{
		get
		{
			if (m_TileType != TileType.City)
			{
				return false;
			}
			DB.CityData city = DB.DBManager.inst.DB_City.Get(m_CityID);
			return city != null && city.teleporting;
		}
	}

	public SpellAbleState CurrentSpellAbleState
	{
		get { return m_SpellAbleState; }
		set
		{
			if (m_SpellAbleState != value)
			{
				m_SpellAbleState = value;
				UpdateUI();
			}
		}
	}

	/// <summary>
	/// Whether the drawn object spans more than one tile, with its size in tiles (1 by 1 for a
	/// single tile or while nothing is drawn).
	/// </summary>
	public bool GetMultiTileSize(out int xSpan, out int ySpan)
	{
		PVETile asset = m_TileView != null ? m_TileView.TileAsset : null;
		xSpan = asset != null ? Mathf.Max(1, asset.xSize) : 1;
		ySpan = asset != null ? Mathf.Max(1, asset.ySize) : 1;
		return xSpan > 1 || ySpan > 1;
	}

	/// <summary>
	/// Whether the drawn object is centred on the tile; true while nothing is drawn.
	/// </summary>
	public bool IsCenter
	{
		get
		{
			PVETile asset = m_TileView != null ? m_TileView.TileAsset : null;
			return asset == null || asset.IsCenter;
		}
	}

	public DB.AllianceFortressData FortressData
	{
		get { return DB.DBManager.inst.DB_AllianceFortress.GetDataByCoordinate(AnchorLocation); }
	}

	public DB.AllianceSuperMineData SuperMineData
	{
		get { return DB.DBManager.inst.DB_AllianceSuperMine.GetDataByCoordinate(AnchorLocation); }
	}

	public DB.AllianceHospitalData HospitalData
	{
		get { return DB.DBManager.inst.DB_AllianceHospital.GetDataByCoordinate(AnchorLocation); }
	}

	public DB.AllianceWareHouseData WareHouseData
	{
		get { return DB.DBManager.inst.DB_AllianceWarehouse.GetWarehouseDataByCoordinate(AnchorLocation); }
	}

	public DB.AlliancePortalData PortalData
	{
		get { return DB.DBManager.inst.DB_AlliancePortal.GetDataByCoordinate(AnchorLocation); }
	}

	public DB.AllianceTempleData TempleData
	{
		get { return DB.DBManager.inst.DB_AllianceTemple.GetDataByCoordinate(AnchorLocation); }
	}

	/// <summary>
	/// The wonder of the tile's kingdom.
	/// </summary>
	public DB.WonderData WonderData
	{
		get { return DB.DBManager.inst.DB_Wonder.Get(m_Location.K); }
	}

	/// <summary>
	/// The wonder tower standing on the tile; its tower id is the tile's ResourceId.
	/// </summary>
	public DB.WonderTowerData WonderTowerData
	{
		get { return DB.DBManager.inst.DB_WonderTower.Get(m_Location.K, m_ResourceId); }
	}

	/// <summary>
	/// The record of the player holding the tile; null when nobody does.
	/// </summary>
	public DB.UserData UserData
	{
		get { return m_OwnerID != 0 ? DB.DBManager.inst.DB_User.Get(m_OwnerID) : null; }
	}

	public DB.WorldBossData WorldBossData
	{
		get { return DB.DBManager.inst.DB_WorldBossDB.Get(m_ResourceId); }
	}

	private Coordinate AnchorLocation
	{
		get { return m_ReferenceX != -1 && m_ReferenceY != -1 ? new Coordinate(m_Location.K, m_ReferenceX, m_ReferenceY) : m_Location; }
	}

	/// <summary>
	/// Takes the server's record of the tile. Keys: tile_type, tile_id, X_REF, Y_REF, uid,
	/// alliance_id, city_id, resource_id, march_id; a key that is missing keeps its value. When
	/// what is drawn changes, the old view parts are dropped so that Show draws the new ones.
	/// </summary>
	public void UpdateServerData(Hashtable data)
	{
		TileType oldType = m_TileType;
		long oldTileID = m_TileID;
		long oldCityID = m_CityID;
		int oldResourceId = m_ResourceId;
		int oldReferenceX = m_ReferenceX;
		int oldReferenceY = m_ReferenceY;

		int type = (int)m_TileType;
		DatabaseTools.UpdateData(data, "tile_type", ref type);
		m_TileType = (TileType)type;
		DatabaseTools.UpdateData(data, "tile_id", ref m_TileID);
		DatabaseTools.UpdateData(data, "X_REF", ref m_ReferenceX);
		DatabaseTools.UpdateData(data, "Y_REF", ref m_ReferenceY);
		DatabaseTools.UpdateData(data, "uid", ref m_OwnerID);
		DatabaseTools.UpdateData(data, "alliance_id", ref m_AllianceID);
		DatabaseTools.UpdateData(data, "city_id", ref m_CityID);
		DatabaseTools.UpdateData(data, "resource_id", ref m_ResourceId);
		DatabaseTools.UpdateData(data, "march_id", ref m_MarchID);

		if (oldType != m_TileType || oldTileID != m_TileID || oldCityID != m_CityID || oldResourceId != m_ResourceId
			|| oldReferenceX != m_ReferenceX || oldReferenceY != m_ReferenceY)
		{
			DropView();
		}
		else
		{
			UpdateUI();
		}
	}

	/// <summary>
	/// Makes the tile empty terrain again. With keepReference, it stays a part of its multi-tile
	/// object. A city that leaves the tile marks it WasCity.
	/// </summary>
	public void ResetToTerrain(bool keepReference)
	{
		if (m_TileType == TileType.City)
		{
			WasCity = true;
		}
		m_TileType = TileType.Terrain;
		m_TileID = PVPMapData.BlankID;
		m_OwnerID = 0;
		m_AllianceID = 0;
		m_CityID = 0;
		m_ResourceId = 0;
		m_MarchID = 0;
		if (!keepReference)
		{
			m_ReferenceX = -1;
			m_ReferenceY = -1;
		}
		DropView();
	}

	/// <summary>
	/// Draws the tile (its view spawns what is missing); a tile marked WasCity, or a city playing
	/// its teleport, stays hidden.
	/// </summary>
	public void Show()
	{
		if (WasCity || Teleporting)
		{
			Hide();
			return;
		}
		if (m_TileView == null)
		{
			m_TileView = new PVPTile(this);
		}
		m_IsShown = true;
		m_TileView.Show();
	}

	public void Hide()
	{
		m_IsShown = false;
		if (m_TileView != null)
		{
			m_TileView.Hide();
		}
	}

	/// <summary>
	/// Hides the tile and drops its view, when its block is released.
	/// </summary>
	public void Dispose()
	{
		Hide();
		DisposeBorder();
		m_TileView = null;
	}

	public void UpdateUI()
	{
		if (m_FortressBorder != null)
		{
			m_FortressBorder.UpdateZoneBorderColor();
		}
		if (m_TileView != null)
		{
			m_TileView.UpdateUI();
		}
	}

	public void TriggerEvent(PVPEventType eventType)
	{
		if (m_TileView != null)
		{
			m_TileView.TriggerEvent(eventType);
		}
	}

	/// <summary>
	/// Draws the zone border of the fortress on this tile and redraws the tile.
	/// </summary>
	public void BuildZoneBorderMesh(DB.ZoneBorderData borderData)
	{
		if (m_FortressBorder == null)
		{
			m_FortressBorder = new PVPFortressBorder();
		}
		m_FortressBorder.BuildZoneBorderMesh(borderData);
		UpdateUI();
	}

	/// <summary>
	/// The fortress on the tile is gone: its zone border is dropped and the tile is terrain again.
	/// </summary>
	public void OnDestroyFortress()
	{
		DisposeBorder();
		if (m_TileType == TileType.AllianceFortress)
		{
			ResetToTerrain(false);
		}
	}

	private void DisposeBorder()
	{
		if (m_FortressBorder != null)
		{
			m_FortressBorder.Dispose();
			m_FortressBorder = null;
		}
	}

	/// <summary>
	/// Drops the drawn parts so that the next Show spawns what the tile now holds; a shown tile is
	/// drawn again at once.
	/// </summary>
	private void DropView()
	{
		if (m_TileView == null)
		{
			return;
		}
		bool shown = m_IsShown;
		m_TileView.Hide();
		if (shown)
		{
			Show();
		}
	}
}
