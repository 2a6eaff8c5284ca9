/*
 * Death state for the Moral side with every callback empty: entering plays and sends nothing, and
 * the state never leaves by itself. GuardStateUnderAttackMoral sends the finish packet before it
 * switches here.
 */
using UnityEngine;
using System.Collections;

public class GuardStateDeathMoral : AbstractGuardState {

    public GuardStateDeathMoral(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_death"; }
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
