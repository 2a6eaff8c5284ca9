using UnityEngine;

/// <summary>
/// Greys an object's widgets (a locked look), or gives them their normal white tint again.
/// </summary>
public static class GreyUtility
{
	public static void Grey(GameObject go)
	{
		Tint(go, Color.grey);
	}

	public static void Normal(GameObject go)
	{
		Tint(go, Color.white);
	}

	static void Tint(GameObject go, Color color)
	{
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = color;
		}
	}
}
