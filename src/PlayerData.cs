using DB;

/// <summary>
/// The local player: its uid, and its records in the DB.
/// </summary>
public class PlayerData
{
	static PlayerData _inst;

	public long uid;

	public PlayerData()
	{
		_inst = this;
	}

	public static PlayerData inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new PlayerData();
			}
			return _inst;
		}
	}

	public void Init()
	{
		uid = 0;
	}

	public UserData userData
	{
		get { return DBManager.inst.DB_User.Get(uid); }
	}

	public CityData playerCityData
	{
		get { return DBManager.inst.DB_City.GetByUid(uid); }
	}

	public CityData CityData
	{
		get { return playerCityData; }
	}

	public DragonData dragonData
	{
		get { return DBManager.inst.DB_Dragon.Get(uid); }
	}

	public HeroData heroData
	{
		get { return DBManager.inst.DB_hero.Get(uid); }
	}

	public DragonKnightData dragonKnightData
	{
		get { return DBManager.inst.DB_DragonKnight.Get(uid); }
	}

	public MailController mail = new MailController();
	public OnlineFriendsManager onlineFriendsManager = new OnlineFriendsManager();

	/// <summary>
	/// The id of the player's city on the map server; 0 before the city is loaded.
	/// </summary>
	public long cityId
	{
		get
		{
			DB.CityData city = playerCityData;
			return city == null ? 0 : city.cityId;
		}
	}

	/// <summary>
	/// The player's alliance; 0 when in none.
	/// </summary>
	public long allianceId
	{
		get
		{
			UserData user = userData;
			return user == null ? 0 : user.allianceId;
		}
	}

	public AllianceData allianceData
	{
		get { return allianceId == 0 ? null : DBManager.inst.DB_Alliance.Get(allianceId); }
	}

	public HostPlayer hostPlayer = new HostPlayer();
}
