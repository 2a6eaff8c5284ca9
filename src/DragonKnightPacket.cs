/// <summary>
/// A message of a fighter to the battle flow (BattleManager.SendPacket).
/// </summary>
public abstract class DragonKnightPacket
{
	public long PlayerId { get; private set; }

	protected DragonKnightPacket(long playerId)
	{
		PlayerId = playerId;
	}
}
