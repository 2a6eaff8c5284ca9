using UnityEngine;

/// <summary>
/// The name plate over a map tile: the owner's name with the alliance tag, or the tileset name of
/// what stands on the tile. It draws in the tile's sorting layer.
/// </summary>
public class SpriteBanner : MonoBehaviour
{
	[SerializeField]
	protected TextMesh m_NameLabel;
	[SerializeField]
	protected Renderer m_NameRenderer;

	/// <summary>
	/// The name shown.
	/// </summary>
	public string Name
	{
		set
		{
			if (m_NameLabel != null)
			{
				m_NameLabel.text = value;
			}
		}
	}

	/// <summary>
	/// Whether tiles of the type carry a banner.
	/// </summary>
	public static bool CanHaveBanner(TileType type)
	{
		switch (type)
		{
			case TileType.City:
			case TileType.Resource1:
			case TileType.Resource2:
			case TileType.Resource3:
			case TileType.Resource4:
			case TileType.Camp:
			case TileType.Encounter:
			case TileType.GveCamp:
			case TileType.EventVisitNPC:
			case TileType.AllianceFortress:
			case TileType.AllianceWarehouse:
			case TileType.AllianceSuperMine:
			case TileType.AlliancePortal:
			case TileType.AllianceHospital:
			case TileType.AllianceTemple:
			case TileType.WorldBoss:
			case TileType.Wonder:
			case TileType.WonderTower:
			case TileType.Digsite:
				return true;
			default:
				return false;
		}
	}

	public virtual void UpdateUI(TileData tileData)
	{
		if (tileData != null)
		{
			Name = GetBannerName(tileData);
		}
	}

	public void SetSortingLayerID(ISortingLayerCalculator calculator)
	{
		int sortingLayerID = calculator.GetSortingLayerID();
		foreach (Renderer item in GetComponentsInChildren<Renderer>(true))
		{
			item.sortingLayerID = sortingLayerID;
		}
	}

	/// <summary>
	/// "(TAG)name" for a tile a player holds (the tag only when the alliance is known), else the
	/// tileset name of the tile.
	/// </summary>
	protected static string GetBannerName(TileData tileData)
	{
		if (tileData.OwnerID != 0)
		{
			DB.UserData user = DB.DBManager.inst.DB_User.Get(tileData.OwnerID);
			string name = user != null ? user.userName : string.Empty;
			DB.AllianceData alliance = tileData.AllianceID != 0 ? DB.DBManager.inst.DB_Alliance.Get(tileData.AllianceID) : null;
			if (alliance != null && !string.IsNullOrEmpty(alliance.allianceAcronym))
			{
				return "(" + alliance.allianceAcronym + ")" + name;
			}
			return name;
		}
		TileDefinition definition;
		if (PVPMapData.Tileset.TryGetValue(tileData.TileID, out definition) && definition != null)
		{
			return definition.Name;
		}
		return string.Empty;
	}
}
