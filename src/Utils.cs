using System.Collections;
using System.Globalization;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// General UI and math helpers.
/// </summary>
public static class Utils
{
	/// <summary>
	/// The y on the line through (x0, y0) and (x1, y1) at x.
	/// </summary>
	public static float GraphLerp(float x0, float x1, float y0, float y1, float x)
	{
		if (x1 == x0)
		{
			return y0;
		}
		return y0 + (y1 - y0) * (x - x0) / (x1 - x0);
	}

	/// <summary>
	/// A count in short form: 950, 12.3K, 4.5M, 1.2B.
	/// </summary>
	public static string FormatShortThousands(int value)
	{
		string[] units = { "", "K", "M", "B" };
		double shown = value;
		int unit = 0;
		while (System.Math.Abs(shown) >= 1000 && unit < units.Length - 1)
		{
			shown /= 1000;
			unit++;
		}
		return unit == 0 ? value.ToString() : (System.Math.Floor(shown * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture) + units[unit];
	}

	/// <summary>
	/// The Roman numeral of 1 to 9; other numbers as digits.
	/// </summary>
	public static string GetRomaNumeralsBelowTen(int number)
	{
		string[] numerals = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX" };
		return number >= 1 && number <= 9 ? numerals[number - 1] : number.ToString();
	}

	/// <summary>
	/// JSON text to Hashtable (objects), ArrayList (arrays) and plain values; with valueAsString,
	/// numbers and booleans come back as their text. Null for text that is not JSON.
	/// </summary>
	public static object Json2Object(string json, bool valueAsString)
	{
		JToken token;
		try
		{
			token = JToken.Parse(json);
		}
		catch (Newtonsoft.Json.JsonException)
		{
			return null;
		}
		return ToObject(token, valueAsString);
	}

	static object ToObject(JToken token, bool valueAsString)
	{
		switch (token.Type)
		{
		case JTokenType.Object:
			Hashtable hash = new Hashtable();
			foreach (JProperty p in ((JObject)token).Properties())
			{
				hash[p.Name] = ToObject(p.Value, valueAsString);
			}
			return hash;
		case JTokenType.Array:
			ArrayList list = new ArrayList();
			foreach (JToken item in (JArray)token)
			{
				list.Add(ToObject(item, valueAsString));
			}
			return list;
		case JTokenType.Null:
			return null;
		case JTokenType.Boolean:
			return valueAsString ? ((bool)token ? "true" : "false") : (object)(bool)token;
		case JTokenType.Integer:
		case JTokenType.Float:
			object number = ((JValue)token).Value;
			return valueAsString ? System.Convert.ToString(number, CultureInfo.InvariantCulture) : number;
		default:
			return token.ToString();
		}
	}

	/// <summary>
	/// Tells the player that the feature is not there yet.
	/// </summary>
	public static void PopUpCommingSoon()
	{
		UI.UIManager.inst.toast.Show(I2.Loc.ScriptLocalization.Get("toast_coming_soon", true), null, 2f, false);
	}

	/// <summary>
	/// Shows the tip of an item after a hold; StopShowItemTip cancels it.
	/// </summary>
	public static void DelayShowTip(int itemId, Transform anchor, long inventoryItemId, long uid)
	{
		ItemTip.Instance.DelayShow(itemId, anchor, inventoryItemId, uid);
	}

	public static void ShowItemTip(int itemId, Transform anchor, long inventoryItemId, long uid)
	{
		ItemTip.Instance.Show(itemId, anchor, inventoryItemId, uid);
	}

	public static void StopShowItemTip()
	{
		ItemTip.Instance.Hide();
	}

	/// <summary>
	/// Whether the player holds alliance title 4 (R4).
	/// </summary>
	public static bool IsR4Member()
	{
		return GetMyAllianceTitle() == 4;
	}

	/// <summary>
	/// Whether the player holds a leader's alliance title, 5 or 6 (R5).
	/// </summary>
	public static bool IsR5Member()
	{
		return GetMyAllianceTitle() >= DB.AllianceData.TITLE_TEMP_HIGH_LORD;
	}

	/// <summary>
	/// The player's title in the alliance; 0 without an alliance.
	/// </summary>
	static int GetMyAllianceTitle()
	{
		var alliance = PlayerData.inst.allianceData;
		var member = alliance == null ? null : alliance.members.Get(PlayerData.inst.uid);
		return member == null ? 0 : member.title;
	}

	/// <summary>
	/// Whether one of the player's marches reinforces the city of that player.
	/// </summary>
	public static bool IsPlayerReinforcedBySelf(long uid)
	{
		var city = DB.DBManager.inst.DB_City.GetByUid(uid);
		var marches = DB.DBManager.inst.DB_March.GetMarchListByUserId(PlayerData.inst.uid);
		if (city == null || marches == null)
		{
			return false;
		}
		foreach (var march in marches)
		{
			if (march.type == DB.MarchData.MarchType.reinforce && march.targetLocation.Equals(city.cityLocation))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Whether enemies are demolishing the alliance fortress of that id.
	/// </summary>
	public static bool IsSomeoneAttackingMyFortress(long fortressId)
	{
		var fortress = DB.DBManager.inst.DB_AllianceFortress.Get(fortressId);
		return fortress != null && fortress.State == "demolishing";
	}

	/// <summary>
	/// Opens the titles of a kingdom once the server has told them, to nominate the player of that
	/// uid (0 for none).
	/// </summary>
	public static void ShowKingdomTitleDetail(int kingdomId, long uid)
	{
		Hashtable param = new Hashtable();
		param["target_world_id"] = kingdomId;
		MessageHub.inst.GetPortByAction("wonder:loadTitleInfo").SendRequest(param, (ret, data) =>
		{
			if (ret)
			{
				if (data != null)
				{
					ConfigManager.inst.DB_WonderTitle.UpdateWonderTitleData(data as Hashtable, true);
				}
				UI.UIManager.inst.OpenDlg("Wonder/KingdomTitleDlg", new KingdomTitleDlg.Parameter() { kingdomId = kingdomId, needNominateUserId = uid }, true, true, true);
			}
		}, true);
	}

	/// <summary>
	/// A temple spell may be cast on a city in the kingdom where the player's city stands that is
	/// neither the player's nor an ally's. error gets the localization key of the refusal.
	/// </summary>
	public static bool CanSpellToTargetTile(TempleSkillInfo skillInfo, TileData tile, ref string error)
	{
		if (tile.Location.K != PlayerData.inst.playerCityData.cityLocation.K)
		{
			error = "toast_spell_target_other_kingdom";
			return false;
		}
		if (tile.OwnerID == PlayerData.inst.uid || (tile.AllianceID > 0 && tile.AllianceID == PlayerData.inst.allianceId))
		{
			error = "toast_spell_target_ally";
			return false;
		}
		return true;
	}

	/// <summary>
	/// A king skill may be cast on any city of the king's kingdom.
	/// </summary>
	public static bool CanSpellToTargetTile(KingSkillInfo skillInfo, TileData tile, ref string error)
	{
		if (tile.Location.K != PlayerData.inst.userData.world_id)
		{
			error = "toast_spell_target_other_kingdom";
			return false;
		}
		return true;
	}

	/// <summary>
	/// Asks the server again for the map block that holds the location, as entering it does.
	/// </summary>
	public static void RefreshBlock(Coordinate location)
	{
		ArrayList block = new ArrayList();
		block.Add(location.K);
		block.Add(BlockData.CalculateBlockID(location.X, location.Y));
		ArrayList enter = new ArrayList();
		enter.Add(block);
		Hashtable postData = new Hashtable();
		postData["leave"] = new ArrayList();
		postData["enter"] = enter;
		postData["city_id"] = PlayerData.inst.cityId;
		MessageHub.inst.GetPortByAction("Map:enterKingdomBlock").SendLoader(postData, null, true, false);
	}

	/// <summary>
	/// Runs the action after that many seconds of game time (on the frame loop).
	/// </summary>
	public static Coroutine ExecuteInSecs(float seconds, System.Action action)
	{
		return Oscillator.Instance.StartCoroutine(ExecuteAfter(seconds, action));
	}

	static IEnumerator ExecuteAfter(float seconds, System.Action action)
	{
		yield return new WaitForSeconds(seconds);
		if (action != null)
		{
			action();
		}
	}

	/// <summary>
	/// The text of a localization term.
	/// </summary>
	public static string XLAT(string term)
	{
		return I2.Loc.ScriptLocalization.Get(term, true);
	}

	/// <summary>
	/// Opens the shared confirmation box with the warning title and the cancel and confirm labels.
	/// </summary>
	public static void ShowWarning(string content, ChooseConfirmationBox.ButtonState buttonState, System.Action onConfirm, System.Action onCancel)
	{
		UI.UIManager.inst.ShowConfirmationBox(XLAT("id_uppercase_warning"), content, XLAT("id_uppercase_cancel"), XLAT("id_uppercase_confirm"), buttonState, onConfirm, onCancel, null);
	}

	/// <summary>
	/// A whole number with thousands separators: "1234567" gives "1,234,567"; other text stays.
	/// </summary>
	public static string FormatThousands(string number)
	{
		long value;
		return long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value.ToString("#,0", CultureInfo.InvariantCulture) : number;
	}

	/// <summary>
	/// Puts the frame of the item's quality on the texture.
	/// </summary>
	public static void SetItemBackground(UITexture frame, int itemId)
	{
		ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(itemId);
		BuilderFactory.Instance.HandyBuild(frame, "Texture/Equipment/frame_equipment_" + (info == null ? 1 : info.Quality));
	}

	public static void DelayShowTip(int itemId, Transform anchor)
	{
		DelayShowTip(itemId, anchor, 0L, 0L);
	}

	/// <summary>
	/// A Hashtable of the key, value, key, value... given.
	/// </summary>
	public static Hashtable Hash(params object[] keysAndValues)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
		{
			hash[keysAndValues[i]] = keysAndValues[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// A duration as "HH:MM:SS" ("MM:SS" under an hour unless showHours; with showDays, whole days
	/// as "Nd " before it); below 0 is 0.
	/// </summary>
	public static string FormatTime(int seconds, bool showHours = false, bool showDays = false)
	{
		seconds = Mathf.Max(0, seconds);
		int hours = seconds / 3600;
		string days = string.Empty;
		if (showDays && hours >= 24)
		{
			days = hours / 24 + "d ";
			hours %= 24;
		}
		string time = string.Format("{0:00}:{1:00}", seconds / 60 % 60, seconds % 60);
		return days + (showHours || seconds >= 3600 ? string.Format("{0:00}:", hours) : string.Empty) + time;
	}

	/// <summary>
	/// The progress of the achievement, read when it is refreshed.
	/// </summary>
	public static BasePresent GetBasePresentByID(int achievementId)
	{
		return new BasePresent(achievementId);
	}

	/// <summary>
	/// Stops a run that ExecuteInSecs started.
	/// </summary>
	public static void StopCoroutine(Coroutine coroutine)
	{
		Oscillator.Instance.StopCoroutine(coroutine);
	}

	/// <summary>
	/// The frame texture of an item of that quality.
	/// </summary>
	public static string GetQualityImagePath(int quality)
	{
		return "Texture/Equipment/frame_equipment_" + quality;
	}

	/// <summary>
	/// A copy of the prefab, active, under the parent.
	/// </summary>
	public static GameObject DuplicateGOB(GameObject prefab, Transform parent)
	{
		GameObject go = Object.Instantiate(prefab, parent, false) as GameObject;
		go.SetActive(true);
		return go;
	}

	public static void SetItemName(UILabel label, int itemId)
	{
		ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(itemId);
		label.text = info == null ? string.Empty : info.LocName;
	}

	public static void ShowItemTip(int itemId, Transform anchor)
	{
		ShowItemTip(itemId, anchor, 0L, 0L);
	}

	/// <summary>
	/// A benefit's value with its sign: a percent as "+12%" (0.12), else "+5".
	/// </summary>
	public static string GetBenefitValueString(PropertyDefinition.FormatType format, float value)
	{
		float shown = format == PropertyDefinition.FormatType.Percent ? value * 100f : value;
		string text = (shown >= 0 ? "+" : string.Empty) + shown.ToString("0.##", CultureInfo.InvariantCulture);
		return format == PropertyDefinition.FormatType.Percent ? text + "%" : text;
	}
}
