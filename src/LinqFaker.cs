using System;
using System.Collections.Generic;

/// <summary>
/// The few LINQ queries the game runs, written out.
/// </summary>
public static class LinqFaker
{
	/// <summary>
	/// The first item that matches; default(T) when none does.
	/// </summary>
	public static T FirstOrDefault<T>(IEnumerable<T> source, Func<T, bool> predicate)
	{
		foreach (T item in source)
		{
			if (predicate(item))
			{
				return item;
			}
		}
		return default(T);
	}
}
