/// <summary>
/// The troop rows of a battle report.
/// </summary>
public class SoldierInfo
{
	/// <summary>
	/// One troop kind of a participant: how many died, survived, were wounded, and how many it killed.
	/// </summary>
	public class Data
	{
		public string icon;
		public string name;
		public string level;
		public int priority;
		public long dead;
		public long survived;
		public long wounded;
		public long kill;
	}
}
