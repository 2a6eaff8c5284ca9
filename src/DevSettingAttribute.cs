using System;

/// <summary>
/// Marks a static bool as a switch of the developer settings menu, under the label given.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DevSettingAttribute : Attribute
{
	public string Label { get; private set; }

	public DevSettingAttribute(string label)
	{
		Label = label;
	}
}
