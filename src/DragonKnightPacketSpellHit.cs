/// <summary>
/// The fighter's skill lands.
/// </summary>
public class DragonKnightPacketSpellHit : DragonKnightPacket
{
	public DragonKnightPacketSpellHit(long playerId) : base(playerId)
	{
	}
}
