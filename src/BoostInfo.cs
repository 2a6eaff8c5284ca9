/// <summary>
/// The boost rows of a battle report.
/// </summary>
public class BoostInfo
{
	/// <summary>
	/// One boost a leader had: its name, how much, its sort priority and whether it is a percentage.
	/// </summary>
	public class Data
	{
		public string name;
		public float enhance;
		public int pri;
		public bool ispercent;
	}
}
