using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// What DBManager hands the records of a server reply or push to.
	/// </summary>
	public interface IDBTable
	{
		string TableName { get; }
		void UpdateDatas(ArrayList records);
		void RemoveDatas(ArrayList keys);
		void Clear();
	}

	/// <summary>
	/// A data table filled from the server's records (Hashtables): a record whose key is new is
	/// created, else the record in the table is updated in place; removed keys drop their record.
	/// Subclasses raise their change events from the hooks.
	/// </summary>
	public abstract class DBTable<K, T> : IDBTable where T : class, new()
	{
		protected readonly Dictionary<K, T> datas = new Dictionary<K, T>();

		public abstract string TableName { get; }

		protected abstract K GetKey(Hashtable record);

		protected abstract void Decode(T data, Hashtable record);

		protected virtual void OnCreated(K key, T data)
		{
		}

		protected virtual void OnUpdated(K key, T data)
		{
		}

		protected virtual void OnRemoved(K key, T data)
		{
		}

		public void UpdateDatas(ArrayList records)
		{
			foreach (object item in records)
			{
				Hashtable record = item as Hashtable;
				if (record == null)
				{
					continue;
				}
				K key = GetKey(record);
				T data;
				if (datas.TryGetValue(key, out data))
				{
					Decode(data, record);
					OnUpdated(key, data);
				}
				else
				{
					data = new T();
					Decode(data, record);
					datas.Add(key, data);
					OnCreated(key, data);
				}
			}
		}

		public void RemoveDatas(ArrayList keys)
		{
			foreach (object item in keys)
			{
				K key = (K)System.Convert.ChangeType(item, typeof(K), System.Globalization.CultureInfo.InvariantCulture);
				T data;
				if (datas.TryGetValue(key, out data))
				{
					datas.Remove(key);
					OnRemoved(key, data);
				}
			}
		}

		public T Get(K key)
		{
			T data;
			return datas.TryGetValue(key, out data) ? data : null;
		}

		public void Clear()
		{
			datas.Clear();
		}
	}
}
