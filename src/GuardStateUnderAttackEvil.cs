/*
 * Hit-reaction state for the Evil side: entry shakes the room, then either switches straight to
 * "guard_death" when Health is 0 or less, or plays the "UnderAttack" clip. When that clip ends
 * with the player alive, the state returns to "guard_idle" and sends a finish packet.
 */
using UnityEngine;
using System.Collections;

public class GuardStateUnderAttackEvil : AbstractGuardState {

    public GuardStateUnderAttackEvil(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_under_attack"; }
    }

    public override Hashtable Data
    {
        get;
        set;
    }

    public override void OnEnter()
    {
        DragonKnightSystem.Instance.Controller.RoomHud.ShakeRoom();
        if (Player.Health <= 0)
        {
            Player.StateMacine.SetState("guard_death");
        }
        else
        {
            Player.Animation.CrossFade("UnderAttack");
        }
    }

    public override void OnProcess()
    {
        // On the death path the finish packet comes later, from "guard_death_end".
        if (!Player.Animation.isPlaying && Player.Health > 0)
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
