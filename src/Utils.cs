using UnityEngine;

/// <summary>
/// General UI and math helpers.
/// </summary>
public static class Utils
{
	/// <summary>
	/// The y on the line through (x0, y0) and (x1, y1) at x.
	/// </summary>
	public static float GraphLerp(float x0, float x1, float y0, float y1, float x)
	{
		if (x1 == x0)
		{
			return y0;
		}
		return y0 + (y1 - y0) * (x - x0) / (x1 - x0);
	}
}
