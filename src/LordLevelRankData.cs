/*
 * Player rank entry with lord level and experience; its image comes from the inherited portrait
 * id.
 */
using DB;

public class LordLevelRankData : PlayerRankData
{
	public int LordLevel
	{
		get;
		set;
	}
	public long LordExp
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
