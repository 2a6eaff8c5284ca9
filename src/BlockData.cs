using UnityEngine;

/// <summary>
/// One block of a kingdom: TilesPerBlock tiles from its origin tile, entered on the server as a
/// unit. It holds a TileData for every tile of the map lattice in it (x + y even), shows the ones
/// inside the viewport and hides the others.
/// </summary>
public class BlockData
{
	private TileData[] m_Tiles = new TileData[0];
	private int m_Width;
	private int m_Height;
	private bool m_Loading;

	public int KingdomID { get; private set; }

	public int BlockID { get; private set; }

	/// <summary>
	/// The first tile of the block (its smallest x and y).
	/// </summary>
	public Coordinate Origin { get; private set; }

	public Rect Viewport { get; private set; }

	/// <summary>
	/// False from BeginLoading until the server's reply ends the loading.
	/// </summary>
	public bool IsLoaded
	{
		get { return !m_Loading; }
	}

	/// <summary>
	/// The block number of a tile inside its kingdom, row by row: the server names blocks by it.
	/// </summary>
	public static int CalculateBlockID(int tileX, int tileY)
	{
		return PVPMapData.GetBlockYIndexByTileY(tileY) * (int)PVPMapData.BlocksPerKingdom.x + PVPMapData.GetBlockXIndexByTileX(tileX);
	}

	/// <summary>
	/// The first tile of the block that holds the tile.
	/// </summary>
	public static Coordinate CalculateBlockOrigin(Coordinate kxy)
	{
		int x = PVPMapData.GetBlockXIndexByTileX(kxy.X) * (int)PVPMapData.TilesPerBlock.x;
		int y = PVPMapData.GetBlockYIndexByTileY(kxy.Y) * (int)PVPMapData.TilesPerBlock.y;
		return new Coordinate(kxy.K, x, y);
	}

	/// <summary>
	/// Makes this the block that holds the tile, with fresh terrain tiles.
	/// </summary>
	public void Reset(Coordinate anyTileInBlock)
	{
		Dispose();
		KingdomID = anyTileInBlock.K;
		BlockID = CalculateBlockID(anyTileInBlock.X, anyTileInBlock.Y);
		Origin = CalculateBlockOrigin(anyTileInBlock);
		m_Width = (int)PVPMapData.TilesPerBlock.x;
		m_Height = (int)PVPMapData.TilesPerBlock.y;
		m_Tiles = new TileData[m_Width * m_Height];
		for (int ly = 0; ly < m_Height; ++ly)
		{
			for (int lx = 0; lx < m_Width; ++lx)
			{
				Coordinate location = new Coordinate(KingdomID, Origin.X + lx, Origin.Y + ly);
				if (((location.X + location.Y) & 1) == 0)
				{
					m_Tiles[ly * m_Width + lx] = new TileData(this, location);
				}
			}
		}
		m_Loading = false;
	}

	public void BeginLoading()
	{
		m_Loading = true;
	}

	public void EndLoading()
	{
		m_Loading = false;
	}

	/// <summary>
	/// Hides every tile and drops them; the block can be Reset again.
	/// </summary>
	public void Dispose()
	{
		for (int i = 0; i < m_Tiles.Length; ++i)
		{
			if (m_Tiles[i] != null)
			{
				m_Tiles[i].Dispose();
			}
		}
		m_Tiles = new TileData[0];
		m_Width = 0;
		m_Height = 0;
		m_Loading = false;
		Viewport = new Rect();
	}

	public bool ContainsPoint(int k, int x, int y)
	{
		return k == KingdomID && m_Width > 0
			&& x >= Origin.X && x < Origin.X + m_Width
			&& y >= Origin.Y && y < Origin.Y + m_Height;
	}

	/// <summary>
	/// The tile at that place; null outside the block or off the map lattice.
	/// </summary>
	public TileData GetTileAt(int k, int x, int y)
	{
		if (!ContainsPoint(k, x, y))
		{
			return null;
		}
		return m_Tiles[(y - Origin.Y) * m_Width + (x - Origin.X)];
	}

	public void UpdateViewport(Rect viewport)
	{
		Viewport = viewport;
	}

	/// <summary>
	/// Shows the tiles that came into the viewport and hides the ones that left it.
	/// </summary>
	public void CullAndShow()
	{
		for (int i = 0; i < m_Tiles.Length; ++i)
		{
			TileData tile = m_Tiles[i];
			if (tile == null)
			{
				continue;
			}
			bool inside = Viewport.Contains(tile.Position, true);
			if (inside && !tile.IsShown)
			{
				tile.Show();
			}
			else if (!inside && tile.IsShown)
			{
				tile.Hide();
			}
		}
	}

	public void UpdateUI()
	{
		for (int i = 0; i < m_Tiles.Length; ++i)
		{
			if (m_Tiles[i] != null)
			{
				m_Tiles[i].UpdateUI();
			}
		}
	}

	/// <summary>
	/// The closest free farm or sawmill of the block.
	/// </summary>
	public TileData GetSingleNearFarmOrSwamill(Coordinate location)
	{
		return GetClosest(location, tile => (tile.TileType == TileType.Resource1 || tile.TileType == TileType.Resource2) && !tile.UseReference && tile.OwnerID == 0);
	}

	/// <summary>
	/// The closest monster of the block.
	/// </summary>
	public TileData GetSingleNearMonster(Coordinate location)
	{
		return GetClosest(location, tile => tile.TileType == TileType.Encounter && !tile.UseReference);
	}

	/// <summary>
	/// The closest tile of the block where a city fits: it and the three tiles below it (left,
	/// right and bottom) are empty terrain. Unless ignoreWonderArea, tiles of the wonder area are
	/// left out.
	/// </summary>
	public TileData GetNearEmptyTileForCity(Coordinate location, bool ignoreWonderArea)
	{
		return GetClosest(location, tile =>
		{
			Coordinate at = tile.Location;
			if (!ignoreWonderArea && PVPMap.InHeitudi(at))
			{
				return false;
			}
			return IsEmpty(at.K, at.X, at.Y) && IsEmpty(at.K, at.X - 1, at.Y + 1) && IsEmpty(at.K, at.X + 1, at.Y + 1) && IsEmpty(at.K, at.X, at.Y + 2);
		});
	}

	private static bool IsEmpty(int k, int x, int y)
	{
		TileData tile = PVPMapData.Instance.GetTileAt(k, x, y);
		return tile != null && tile.IsEmpty;
	}

	private TileData GetClosest(Coordinate location, System.Predicate<TileData> match)
	{
		WorldCoordinate source = PVPMapData.ConvertTileKXYToWorldCoordinate(location);
		TileData closest = null;
		float closestDistance = float.MaxValue;
		for (int i = 0; i < m_Tiles.Length; ++i)
		{
			TileData tile = m_Tiles[i];
			if (tile == null || !match(tile))
			{
				continue;
			}
			float distance = WorldCoordinate.DistanceSquared(source, tile.WorldLocation);
			if (distance < closestDistance)
			{
				closest = tile;
				closestDistance = distance;
			}
		}
		return closest;
	}
}
