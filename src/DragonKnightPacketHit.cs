/// <summary>
/// The fighter's normal attack lands.
/// </summary>
public class DragonKnightPacketHit : DragonKnightPacket
{
	public DragonKnightPacketHit(long playerId) : base(playerId)
	{
	}
}
