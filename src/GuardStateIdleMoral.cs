/*
 * Idle state for the Moral side with every callback empty. The other Moral states end by switching
 * here, and this state plays nothing and never leaves by itself.
 */
using UnityEngine;
using System.Collections;

public class GuardStateIdleMoral : AbstractGuardState {

    public GuardStateIdleMoral(RoundPlayer player) : base(player)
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
