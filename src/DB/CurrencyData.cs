namespace DB
{
	/// <summary>
	/// The player's money.
	/// </summary>
	public class CurrencyData
	{
		public long gold;
	}
}
