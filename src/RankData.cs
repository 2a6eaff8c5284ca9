using System.Collections;

/// <summary>
/// One row of a leaderboard, as the ranking actions send it: a player's or an alliance's name,
/// alliance tag and badge, its rank and the ranked value.
/// </summary>
public class RankData
{
	/// <summary>
	/// The shown name: the plain name after the alliance tag, "(TAG)Name".
	/// </summary>
	public string Name
	{
		get;
		set;
	}
	/// <summary>
	/// The name without the tag, as mail is addressed.
	/// </summary>
	public string OrginName
	{
		get;
		set;
	}
	public long Score
	{
		get;
		set;
	}
	public int Rank
	{
		get;
		set;
	}
	public string UID
	{
		get;
		set;
	}
	public string Tag
	{
		get;
		set;
	}
	public int Symbol
	{
		get;
		set;
	}
	public string AllianceName
	{
		get;
		set;
	}
	public int KingdomId
	{
		get;
		set;
	}
	public virtual string Image
	{
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// The row of a record: an alliance's when it has "alliance_id", else a player's (a lord level
	/// or dragon level row when it carries that level).
	/// </summary>
	public static RankData Parse(Hashtable source)
	{
		RankData data;
		if (source.ContainsKey("alliance_id"))
		{
			AllianceRankData alliance = new AllianceRankData();
			alliance.AllianceId = (int)Number(source, "alliance_id");
			alliance.Lang = Text(source, "lang");
			alliance.Member = (int)Number(source, "member");
			data = alliance;
		}
		else
		{
			PlayerRankData player;
			if (source.ContainsKey("lord_level"))
			{
				LordLevelRankData lord = new LordLevelRankData();
				lord.LordLevel = (int)Number(source, "lord_level");
				lord.LordExp = Number(source, "lord_exp");
				player = lord;
			}
			else if (source.ContainsKey("dragon_level"))
			{
				DragonLevelRankData dragon = new DragonLevelRankData();
				dragon.DragonLevel = (int)Number(source, "dragon_level");
				player = dragon;
			}
			else
			{
				player = new PlayerRankData();
			}
			player.Portrait = (int)Number(source, "portrait");
			player.CustomIconUrl = Text(source, "icon");
			player.Power = Number(source, "power");
			data = player;
		}
		data.OrginName = Text(source, "name");
		data.Tag = Text(source, "tag");
		data.Name = string.IsNullOrEmpty(data.Tag) ? data.OrginName : "(" + data.Tag + ")" + data.OrginName;
		data.Score = Number(source, "score");
		data.Rank = (int)Number(source, "rank");
		data.UID = Text(source, "uid");
		data.Symbol = (int)Number(source, "symbol_code");
		data.AllianceName = Text(source, "alliance_name");
		data.KingdomId = (int)Number(source, "world_id");
		return data;
	}

	static long Number(Hashtable source, string key)
	{
		long value = 0;
		DatabaseTools.UpdateData(source, key, ref value);
		return value;
	}

	static string Text(Hashtable source, string key)
	{
		string value = null;
		DatabaseTools.UpdateData(source, key, ref value);
		return value;
	}
}
