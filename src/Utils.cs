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
	/// Runs the action after that many seconds of game time (on the frame loop).
	/// </summary>
	public static void ExecuteInSecs(float seconds, System.Action action)
	{
		Oscillator.Instance.StartCoroutine(ExecuteAfter(seconds, action));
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
}
