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
}
