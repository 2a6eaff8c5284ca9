using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Instances of the generic types the game makes only by reflection or from data, so that an
/// ahead-of-time compiler builds them; GameEngine touches each once at start.
/// </summary>
public static class AotTypes
{
	public static object _unused1 = new Dictionary<string, object>();
	public static object _unused2 = new Dictionary<int, object>();
	public static object _unused3 = new Dictionary<long, object>();
	public static object _unused4 = new List<object>();
	public static object _unused5 = new List<long>();
	public static object _unused6 = new Hashtable();
}
