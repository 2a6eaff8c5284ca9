using UnityEngine;

/// <summary>
/// The game's logger. Level 0 shows nothing, 1 errors, 2 warnings as well, and so on up; when
/// Filter is set, only messages that contain it are shown.
/// </summary>
public static class D
{
	public static int Level = 4;
	public static string Filter;

	public static void error(string format, params object[] args)
	{
		string message = Format(format, args);
		if (Shows(1, message))
		{
			Debug.LogError(message);
		}
	}

	public static void warn(string format, params object[] args)
	{
		string message = Format(format, args);
		if (Shows(2, message))
		{
			Debug.LogWarning(message);
		}
	}

	static string Format(string format, object[] args)
	{
		return args == null || args.Length == 0 ? format : string.Format(format, args);
	}

	static bool Shows(int level, string message)
	{
		return Level >= level && (string.IsNullOrEmpty(Filter) || message.Contains(Filter));
	}
}
