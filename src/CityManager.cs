/// <summary>
/// The model of the player's city: where it stands on the world map and the levels of its
/// buildings, read from the player's city record.
/// </summary>
public class CityManager
{
	/// <summary>
	/// A building of the city: its type and level.
	/// </summary>
	public class BuildingItem
	{
		public string mType;
		public int mLevel;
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
}
