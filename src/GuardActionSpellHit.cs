/// <summary>
/// The frame of the spell clip where the skill lands.
/// </summary>
public class GuardActionSpellHit : GuardAction
{
	public override void Process(RoundPlayer player)
	{
		BattleManager.Instance.SendPacket(new DragonKnightPacketSpellHit(player.PlayerId));
	}
}
