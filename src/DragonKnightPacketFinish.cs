/// <summary>
/// The fighter is done with its part of the turn.
/// </summary>
public class DragonKnightPacketFinish : DragonKnightPacket
{
	public DragonKnightPacketFinish(long playerId) : base(playerId)
	{
	}
}
