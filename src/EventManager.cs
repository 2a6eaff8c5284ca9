/// <summary>
/// The game's event dispatcher, used as Singleton&lt;EventManager&gt;. No script of the build
/// listens through it, so Release has nothing to drop.
/// </summary>
public class EventManager
{
	public void Release()
	{
	}
}
