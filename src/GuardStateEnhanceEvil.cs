/*
 * Enhance state for the Evil side that starts no clip of its own. It waits until the player's
 * animation stops, then returns to "guard_idle" and sends a finish packet. If nothing is playing
 * on entry, the first OnProcess call leaves at once.
 */
using UnityEngine;
using System.Collections;

public class GuardStateEnhanceEvil : AbstractGuardState {

    public GuardStateEnhanceEvil(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_enhance"; }
    }

    public override Hashtable Data
    {
        get;
        set;
    }

    public override void OnEnter()
    {      
    }

    public override void OnProcess()
    {
        if (!Player.Animation.isPlaying)
        {
            Player.StateMacine.SetState("guard_idle");
            BattleManager.Instance.SendPacket(new DragonKnightPacketFinish(Player.PlayerId));
        }
    }

    public override void OnExit()
    {
    }

    public override void Dispose()
    {
    }
}
