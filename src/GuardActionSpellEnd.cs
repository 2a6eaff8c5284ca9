/// <summary>
/// The end of the spell: the caster is done with its turn.
/// </summary>
public class GuardActionSpellEnd : GuardAction
{
	public override void Process(RoundPlayer player)
	{
		BattleManager.Instance.SendPacket(new DragonKnightPacketFinish(player.PlayerId));
	}
}
