/// <summary>
/// The wishing well event, as the server tells it. No script of the build reads it, so it holds no
/// state and Dispose has nothing to drop.
/// </summary>
public static class WishWellPayload
{
	public static void Dispose()
	{
	}
}
