/*
 * Idle state for the Evil side: entry cross-fades to the "Idle" clip, and the other Evil states
 * return here when their clips end.
 */
using UnityEngine;
using System.Collections;

public class GuardStateIdleEvil : AbstractGuardState {

    public GuardStateIdleEvil(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_idle"; }
    }

    public override Hashtable Data
    {
        get;
        set;
    }

    public override void OnEnter()
    {
        Player.Animation.CrossFade("Idle");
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
