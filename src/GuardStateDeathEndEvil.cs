/*
 * Final state after the Evil death clip: entering sends one finish packet
 * (DragonKnightPacketFinish) with this player's id, and OnProcess is empty, so the player stays
 * here.
 */
using System.Collections;

public class GuardStateDeathEndEvil : AbstractGuardState {

    public GuardStateDeathEndEvil(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_death_end"; }
    }

    public override Hashtable Data
    {
        get;
        set;
    }

    public override void OnEnter()
    {
        BattleManager.Instance.SendPacket(new DragonKnightPacketFinish(Player.PlayerId));
    }

    public override void OnProcess()
    {
    }

    public override void OnExit()
    {
    }

    public override void Dispose()
    {
    }
}
