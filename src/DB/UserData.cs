using System.Collections;

namespace DB
{
	/// <summary>
	/// A player's record.
	/// </summary>
	public class UserData
	{
		public long uid;
		public string userName;
		public string language;
		public int world_id;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "uid", ref uid);
			DatabaseTools.UpdateData(record, "name", ref userName);
			DatabaseTools.UpdateData(record, "language", ref language);
			DatabaseTools.UpdateData(record, "world_id", ref world_id);
			DatabaseTools.UpdateData(record, "title", ref Title);
			DatabaseTools.UpdateData(record, "portrait", ref portrait);
			DatabaseTools.UpdateData(record, "signature", ref signature);
			DatabaseTools.UpdateData(record, "power", ref power);
			DatabaseTools.UpdateData(record, "current_world_id", ref current_world_id);
			DatabaseTools.UpdateData(record, "is_king", ref IsKing);
			DatabaseTools.UpdateData(record, "alliance_id", ref allianceId);
			DatabaseTools.UpdateData(record, "gold", ref currency.gold);
			DatabaseTools.UpdateData(record, "troops_killed", ref troopsKilled);
			DatabaseTools.UpdateData(record, "vip_level", ref vipLevel);
			DatabaseTools.UpdateData(record, "vip_end_time", ref vipEndTime);
			DatabaseTools.UpdateData(record, "icon", ref Icon);
			if (current_world_id == 0)
			{
				current_world_id = world_id;
			}
		}

		/// <summary>
		/// The kingdom title given by the king (a WonderTitle id); 0 for none.
		/// </summary>
		public int Title;
		public int portrait;
		public string signature;
		public long power;

		public string PortraitPath
		{
			get { return "Texture/Hero/player_portrait_" + portrait; }
		}

		/// <summary>
		/// The kingdom the player is in now; the home kingdom (world_id) unless the server tells
		/// another.
		/// </summary>
		public int current_world_id;

		/// <summary>
		/// Whether the player is the king of the home kingdom.
		/// </summary>
		public bool IsKing;

		public long allianceId;
		public CurrencyData currency = new CurrencyData();

		public static string GetPortraitIconPath(int portrait)
		{
			return "Texture/Hero/player_portrait_" + portrait;
		}
		public long troopsKilled;

		public int vipLevel;

		/// <summary>
		/// When the player's VIP time ends (server seconds).
		/// </summary>
		public long vipEndTime;

		/// <summary>
		/// Whether the player is away from the home kingdom.
		/// </summary>
		public bool IsForeigner
		{
			get { return world_id != current_world_id; }
		}

		/// <summary>
		/// The path of the player's uploaded portrait; empty for none.
		/// </summary>
		public string Icon;

		public string PortraitIconPath
		{
			get { return GetPortraitIconPath(portrait); }
		}

		/// <summary>
		/// "(TAG)name" when the player's alliance is known, else the name.
		/// </summary>
		public string userName_Alliance_Name
		{
			get
			{
				AllianceData alliance = allianceId != 0 ? DBManager.inst.DB_Alliance.Get(allianceId) : null;
				return alliance != null && !string.IsNullOrEmpty(alliance.allianceAcronym) ? "(" + alliance.allianceAcronym + ")" + userName : userName;
			}
		}
	}
}
