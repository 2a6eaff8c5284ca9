using System.Collections;
using System.Globalization;

/// <summary>
/// Reads the fields of server records: each UpdateData sets the value from the record when the key
/// is there and parses, and tells whether the value changed.
/// </summary>
public static class DatabaseTools
{
	static string Text(Hashtable data, string key)
	{
		if (data == null || !data.ContainsKey(key) || data[key] == null)
		{
			return null;
		}
		return System.Convert.ToString(data[key], CultureInfo.InvariantCulture);
	}

	public static bool UpdateData(Hashtable data, string key, ref string value)
	{
		string text = Text(data, key);
		if (text == null || text == value)
		{
			return false;
		}
		value = text;
		return true;
	}

	public static bool UpdateData(Hashtable data, string key, ref long value)
	{
		double number;
		if (!double.TryParse(Text(data, key), NumberStyles.Float, CultureInfo.InvariantCulture, out number) || (long)number == value)
		{
			return false;
		}
		value = (long)number;
		return true;
	}

	public static bool UpdateData(Hashtable data, string key, ref int value)
	{
		long number = value;
		if (!UpdateData(data, key, ref number))
		{
			return false;
		}
		value = (int)number;
		return true;
	}

	public static bool UpdateData(Hashtable data, string key, ref float value)
	{
		float number;
		if (!float.TryParse(Text(data, key), NumberStyles.Float, CultureInfo.InvariantCulture, out number) || number == value)
		{
			return false;
		}
		value = number;
		return true;
	}

	public static bool UpdateData(Hashtable data, string key, ref bool value)
	{
		string text = Text(data, key);
		if (text == null)
		{
			return false;
		}
		bool parsed = text.ToLowerInvariant() == "true" || (text != "0" && text.ToLowerInvariant() != "false" && text != "");
		if (parsed == value)
		{
			return false;
		}
		value = parsed;
		return true;
	}

	/// <summary>
	/// The list a record's field holds, or null when it holds none.
	/// </summary>
	public static bool CheckAndParseOrgData(object data, out ArrayList list)
	{
		list = data as ArrayList;
		return list != null;
	}
}
