/// <summary>
/// Where the boot's loading stands, for the splash screen: how many load steps there are and how
/// many have finished.
/// </summary>
public static class SplashDataConfig
{
	public static int CurrentLoadStep;

	public static int LoadStepCount;

	/// <summary>
	/// The part of the loading done, from 0 to 1.
	/// </summary>
	public static float Progress
	{
		get { return LoadStepCount <= 0 ? 0f : (float)CurrentLoadStep / LoadStepCount; }
	}
}
