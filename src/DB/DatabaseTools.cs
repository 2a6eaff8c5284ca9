using System.Collections;

namespace DB
{
	/// <summary>
	/// The record readers under the name the world map's scripts call them by (DB.DatabaseTools);
	/// each hands on to DatabaseTools.
	/// </summary>
	public static class DatabaseTools
	{
		public static bool UpdateData(Hashtable data, string key, ref string value)
		{
			return global::DatabaseTools.UpdateData(data, key, ref value);
		}

		public static bool UpdateData(Hashtable data, string key, ref long value)
		{
			return global::DatabaseTools.UpdateData(data, key, ref value);
		}

		public static bool UpdateData(Hashtable data, string key, ref int value)
		{
			return global::DatabaseTools.UpdateData(data, key, ref value);
		}

		public static bool UpdateData(Hashtable data, string key, ref float value)
		{
			return global::DatabaseTools.UpdateData(data, key, ref value);
		}

		public static bool UpdateData(Hashtable data, string key, ref bool value)
		{
			return global::DatabaseTools.UpdateData(data, key, ref value);
		}
	}
}
