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
}
