/// <summary>
/// What a reward shows: Data is one reward's icon and count.
/// </summary>
public class ItemRewardInfo
{
	public class Data
	{
		public int count;
		public string icon;
	}
}
