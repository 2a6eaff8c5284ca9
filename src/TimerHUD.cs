using UnityEngine;

/// <summary>
/// The HUD of the running timers (building, research and march bars), shown on the world map.
/// </summary>
public class TimerHUD : MonoBehaviour
{
	public bool Display
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
}
