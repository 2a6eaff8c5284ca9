/*
 * Death state for the Evil side: entry plays Model plus "_death", such as "female_death". Once the
 * clip stops, OnProcess moves to "guard_death_end", which sends the finish packet.
 */
using UnityEngine;
using System.Collections;

public class GuardStateDeathEvil : AbstractGuardState {

    public GuardStateDeathEvil(RoundPlayer player) : base(player)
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
        DragonKnightUtils.UpdateAndPlay(Player.Model + "_death", Player);
    }

    public override void OnProcess()
    {
        if (!Player.Animation.isPlaying)
        {
            Player.StateMacine.SetState("guard_death_end");
        }
    }

    public override void OnExit()
    {
    }

    public override void Dispose()
    {
    }
}
