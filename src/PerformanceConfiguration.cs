using UnityEngine;

/// <summary>
/// The device's performance settings. The default runs the game at 60 frames a second; GameEngine
/// lowers the rate while the app is in the background.
/// </summary>
public class PerformanceConfiguration
{
	public const int DefaultFrameRate = 60;

	static PerformanceConfiguration _instance;

	public static PerformanceConfiguration Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PerformanceConfiguration();
			}
			return _instance;
		}
	}

	public void InitializeDefault()
	{
		Application.targetFrameRate = DefaultFrameRate;
	}
}
