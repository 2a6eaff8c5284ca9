// The prefabs of the war reports: the overview and the troops page.
using UnityEngine;

public static partial class Program
{
	static void RegisterReportPrefabs()
	{
	}
}
