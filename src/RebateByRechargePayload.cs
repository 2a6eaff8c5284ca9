/// <summary>
/// The recharge rebate event, as the server tells it. No script of the build reads it, so it holds
/// no state; a restart drops it.
/// </summary>
public class RebateByRechargePayload
{
	static RebateByRechargePayload _instance;

	public static RebateByRechargePayload Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new RebateByRechargePayload();
			}
			return _instance;
		}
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
