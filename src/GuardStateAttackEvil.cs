/*
 * Attack state for the Evil side: entry starts the model's attack clip, and after the clip stops,
 * the next OnProcess call moves to "guard_idle".
 */
using UnityEngine;
using System.Collections;

public class GuardStateAttackEvil : AbstractGuardState {

    public GuardStateAttackEvil(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_attack"; }
    }

    public override Hashtable Data
    {
        get;
        set;
    }

    public override void OnEnter()
    {
        // The clip name is Model plus "_attack", so a Model of "male" plays "male_attack".
        DragonKnightUtils.UpdateAndPlay(Player.Model + "_attack", Player);
    }

    public override void OnProcess()
    {
        if (!Player.Animation.isPlaying)
        {
            Player.StateMacine.SetState("guard_idle");
        }
    }

    public override void OnExit()
    {
    }

    public override void Dispose()
    {
    }
}
