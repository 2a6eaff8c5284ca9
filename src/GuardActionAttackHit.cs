/// <summary>
/// The frame of the attack clip where the hit lands.
/// </summary>
public class GuardActionAttackHit : GuardAction
{
	public override void Process(RoundPlayer player)
	{
		BattleManager.Instance.SendPacket(new DragonKnightPacketHit(player.PlayerId));
	}
}
