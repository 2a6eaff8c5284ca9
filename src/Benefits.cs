using System.Collections.Generic;

/// <summary>
/// A set of benefits: value by property id.
/// </summary>
public class Benefits
{
	public Dictionary<string, float> benefits = new Dictionary<string, float>();
}
