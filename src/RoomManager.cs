using KingdomUtils;

/// <summary>
/// Knows the room of the dungeon the knight is in; null outside the rooms.
/// </summary>
public class RoomManager
{
	public Room CurrentRoom;
}
