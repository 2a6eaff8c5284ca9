/// <summary>
/// The model of the player's city: where it stands on the world map and the levels of its
/// buildings, read from the player's city record.
/// </summary>
public class CityManager
{
	/// <summary>
	/// A building of the city: its type and level, and its id when it is one of the city's records.
	/// </summary>
	public class BuildingItem
	{
		public string mType;
		public int mLevel;
		public long mID;
	}

	public const string STRONGHOLD = "stronghold";

	private static CityManager s_Instance;

	public static CityManager inst
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new CityManager();
			}
			return s_Instance;
		}
	}

	public Coordinate Location
	{
		get
		{
			DB.CityData city = PlayerData.inst.playerCityData;
			return city == null ? new Coordinate() : city.cityLocation;
		}
	}

	public BuildingItem mStronghold
	{
		get
		{
			BuildingItem item = new BuildingItem();
			item.mType = STRONGHOLD;
			item.mLevel = GetHighestBuildingLevelFor(STRONGHOLD);
			return item;
		}
	}

	/// <summary>
	/// The level of the city's highest building of the type; 0 when it has none.
	/// </summary>
	public int GetHighestBuildingLevelFor(string buildingType)
	{
		DB.CityData city = PlayerData.inst.playerCityData;
		return city == null ? 0 : city.buildings.GetLevel(buildingType);
	}

	/// <summary>
	/// The city's building of that id (its city_map record), or null.
	/// </summary>
	public BuildingItem FindBuildingItem(long buildingId)
	{
		DB.CityMapData data = DB.DBManager.inst.DB_CityMap.Get(buildingId);
		if (data == null)
		{
			return null;
		}
		BuildingItem item = new BuildingItem();
		item.mType = data.type;
		item.mLevel = data.level;
		item.mID = data.buildingId;
		return item;
	}

	public BuildingItem GetBuildingFromID(long buildingId)
	{
		return FindBuildingItem(buildingId);
	}
}
