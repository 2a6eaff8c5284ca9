using System;

/// <summary>
/// Maps a field of a config row to the column of that name.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ConfigAttribute : Attribute
{
	public string Name { get; set; }
}
