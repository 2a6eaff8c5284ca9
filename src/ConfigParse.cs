/*
 * Both Parse overloads hand the table to ParseRows. ParseRows builds one object per numeric row
 * key in ascending key order, fills the by-key index as it goes, and returns the rows. Each
 * overload then indexes those rows by internal id, as int or as long. ToFieldType converts each
 * cell to its field's type. A table without headers logs an error and leaves both dictionaries
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Fills config rows from a table in the header-plus-rows form ({"headers":[...], "internal id":[...]}):
/// one T per numeric row key, its internalId set from the key and its [Config(Name = ...)] fields from
/// the cells of those columns. The rows are indexed by the value of the field named keyFieldName and
/// by internal id; the first row of a key wins.
/// </summary>
public class ConfigParse
{
	public void Parse<T, K>(Hashtable res, string keyFieldName, out Dictionary<K, T> byKey, out Dictionary<int, T> byInternalId) where T : new()
	{
		byInternalId = new Dictionary<int, T>();
		byKey = new Dictionary<K, T>();
		foreach (KeyValuePair<long, T> row in ParseRows<T, K>(res, keyFieldName, byKey))
		{
			// Rows come in ascending order, so when two long keys give the same int after the
			// cast, the row of the lower key is kept.
			if (!byInternalId.ContainsKey((int)row.Key))
			{
				byInternalId.Add((int)row.Key, row.Value);
			}
		}
	}

	public void Parse<T, K>(Hashtable res, string keyFieldName, out Dictionary<K, T> byKey, out Dictionary<long, T> byInternalId) where T : new()
	{
		byInternalId = new Dictionary<long, T>();
		byKey = new Dictionary<K, T>();
		foreach (KeyValuePair<long, T> row in ParseRows<T, K>(res, keyFieldName, byKey))
		{
			if (!byInternalId.ContainsKey(row.Key))
			{
				byInternalId.Add(row.Key, row.Value);
			}
		}
	}

	List<KeyValuePair<long, T>> ParseRows<T, K>(Hashtable res, string keyFieldName, Dictionary<K, T> byKey) where T : new()
	{
		List<KeyValuePair<long, T>> rows = new List<KeyValuePair<long, T>>();
		ArrayList headers = res == null ? null : res["headers"] as ArrayList;
		if (headers == null)
		{
			D.error("The Config({0}) load error ; headers is not a hashtable or not exsit", typeof(T));
			return rows;
		}
		FieldInfo keyField = typeof(T).GetField(keyFieldName);
		FieldInfo idField = typeof(T).GetField("internalId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		List<KeyValuePair<FieldInfo, int>> columns = new List<KeyValuePair<FieldInfo, int>>();
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			ConfigAttribute config = (ConfigAttribute)Attribute.GetCustomAttribute(field, typeof(ConfigAttribute));
			if (config != null)
			{
				columns.Add(new KeyValuePair<FieldInfo, int>(field, ConfigManager.GetIndex(headers, config.Name)));
			}
		}
		List<long> ids = new List<long>();
		foreach (object key in res.Keys)
		{
			long id;
			// Only entries with a numeric key and a list value count as rows, so the headers entry
			// is skipped.
			if (long.TryParse(key.ToString(), out id) && res[key] is ArrayList)
			{
				ids.Add(id);
			}
		}
		ids.Sort();
		foreach (long id in ids)
		{
			// The key may be stored as text or as a long, so both lookups are tried.
			ArrayList cells = res[id.ToString()] as ArrayList ?? res[id] as ArrayList;
			T data = new T();
			idField.SetValue(data, Convert.ChangeType(id, idField.FieldType));
			foreach (KeyValuePair<FieldInfo, int> column in columns)
			{
				// A column index outside the row, or a null cell, leaves the field at its default.
				if (column.Value >= 0 && column.Value < cells.Count && cells[column.Value] != null)
				{
					column.Key.SetValue(data, ToFieldType(cells[column.Value], column.Key.FieldType));
				}
			}
			K key = (K)keyField.GetValue(data);
			// A null or repeated key is left out of byKey, but the row still goes into the
			// returned list.
			if (key != null && !byKey.ContainsKey(key))
			{
				byKey.Add(key, data);
			}
			rows.Add(new KeyValuePair<long, T>(id, data));
		}
		return rows;
	}

	static object ToFieldType(object cell, Type type)
	{
		string text = Convert.ToString(cell, CultureInfo.InvariantCulture).Trim();
		if (type == typeof(string))
		{
			return text;
		}
		if (type.IsEnum)
		{
			int number;
			// A number gives the enum member with that underlying value; otherwise the name is
			// matched ignoring case, and an unknown name gives the zero value.
			if (int.TryParse(text, out number))
			{
				return Enum.ToObject(type, number);
			}
			object value;
			return Enum.TryParse(type, text, true, out value) ? value : Activator.CreateInstance(type);
		}
		if (type == typeof(bool))
		{
			double number;
			// "TRUE" in any case, or any nonzero number, is true; "0" or unparsable text is false.
			return text.ToLowerInvariant() == "true" || (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0);
		}
		if (type.IsPrimitive)
		{
			double number;
			// Unparsable text gives 0, and integer fields are rounded, so "2.7" becomes 3.
			double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
		}
		// Any other field type takes the cell itself only when it already has that type; otherwise
		// the field gets null.
		return type.IsInstanceOfType(cell) ? cell : null;
	}
}
