/*
 * Rank entry for a player, holding portrait id, CustomIconUrl and power; its image path is
 * resolved from the portrait id.
 */
using DB;

public class PlayerRankData : RankData
{
	public int Portrait
	{
		get;
		set;
	}
	public string CustomIconUrl
	{
		get;
		set;
	}
	public long Power
	{
		get;
		set;
	}
	public override string Image
	{
		get
		{
			return UserData.GetPortraitIconPath(this.Portrait);
		}
	}
}
