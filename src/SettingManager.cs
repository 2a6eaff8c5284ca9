using UnityEngine;

/// <summary>
/// The player's local settings, kept in PlayerPrefs.
/// </summary>
public class SettingManager
{
	public const string ENVIRONMENT_OFF_KEY = "EnvironmentOff";

	private static SettingManager s_Instance;

	public static SettingManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new SettingManager();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// When true, the map's decorative terrain is drawn blank.
	/// </summary>
	public bool IsEnvironmentOff { get; private set; }

	/// <summary>
	/// Reads the settings saved on the device.
	/// </summary>
	public void Init()
	{
		IsEnvironmentOff = PlayerPrefs.GetInt(ENVIRONMENT_OFF_KEY, 0) == 1;
	}
}
