/// <summary>
/// The game's event bus, exposed as GameEngine.events. No script of the build raises or hears an
/// event through it yet, so it holds nothing.
/// </summary>
public class Events
{
}
