using System.Collections.Generic;

/// <summary>
/// The watchtower: the other players' marches coming at the player's city, found again on each
/// Update (after a login, or when the city has teleported).
/// </summary>
public static class WatchtowerUtilities
{
	private static List<DB.MarchData> s_IncomingMarches = new List<DB.MarchData>();

	/// <summary>
	/// The marches of other players whose target is the player's city.
	/// </summary>
	public static List<DB.MarchData> IncomingMarches
	{
		get { return s_IncomingMarches; }
	}

	public static void Init()
	{
		s_IncomingMarches.Clear();
		Update();
	}

	public static void Update()
	{
		s_IncomingMarches.Clear();
		DB.CityData city = PlayerData.inst.playerCityData;
		if (city == null)
		{
			return;
		}
		foreach (DB.MarchData march in DB.DBManager.inst.DB_March.GetAllDatas())
		{
			if (march.ownerUid != PlayerData.inst.uid
				&& march.targetLocation.K == city.cityLocation.K
				&& march.targetLocation.X == city.cityLocation.X
				&& march.targetLocation.Y == city.cityLocation.Y)
			{
				s_IncomingMarches.Add(march);
			}
		}
	}
}
