using System.IO;
using UnityEngine;

/// <summary>
/// The game's local database file, under the app's persistent data folder.
/// </summary>
public static class SqliteDatabase
{
	public const string FileName = "game.db";

	public static string DatabasePath { get; private set; }

	/// <summary>
	/// Names the database file and makes sure its folder exists.
	/// </summary>
	public static void Setup()
	{
		DatabasePath = Path.Combine(Application.persistentDataPath, FileName);
		Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
	}
}
