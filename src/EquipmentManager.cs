/// <summary>
/// The lord's equipment.
/// </summary>
public class EquipmentManager
{
	static EquipmentManager _instance;

	public static EquipmentManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EquipmentManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Nothing to set up: no script of the build reads this manager.
	/// </summary>
	public void Init()
	{
	}

	/// <summary>
	/// Drops the instance; the next run starts a new one.
	/// </summary>
	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
