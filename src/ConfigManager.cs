using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Owns the config tables. Its static helpers read the header-plus-rows form of a table: a column
/// index by header name, and typed cells with defaults for a missing column or an empty cell.
/// </summary>
public class ConfigManager
{
	public static int GetIndex(ArrayList headers, string name)
	{
		return headers == null ? -1 : headers.IndexOf(name);
	}

	static object Cell(ArrayList row, int index)
	{
		return row == null || index < 0 || index >= row.Count ? null : row[index];
	}

	public static string GetString(ArrayList row, int index)
	{
		object cell = Cell(row, index);
		return cell == null ? string.Empty : Convert.ToString(cell, CultureInfo.InvariantCulture);
	}

	public static double GetDouble(ArrayList row, int index)
	{
		double value;
		return double.TryParse(GetString(row, index), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static int GetInt(ArrayList row, int index)
	{
		return (int)GetDouble(row, index);
	}

	public static bool GetBool(ArrayList row, int index)
	{
		string cell = GetString(row, index).Trim().ToLowerInvariant();
		return cell == "true" || (cell != "false" && GetDouble(row, index) != 0);
	}
}
