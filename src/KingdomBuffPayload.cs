using System.Collections.Generic;
using DB;

/// <summary>
/// The kingdom buffs in force, as the server last told them.
/// </summary>
public class KingdomBuffPayload
{
	static KingdomBuffPayload _instance;

	public static KingdomBuffPayload Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new KingdomBuffPayload();
			}
			return _instance;
		}
	}

	public List<KingdomBuffData> KingdomBuffDataList
	{
		get { return DBManager.inst.DB_KingdomBuff.GetAll(); }
	}

	/// <summary>
	/// The buffs live in the DB; only the instance is dropped.
	/// </summary>
	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
