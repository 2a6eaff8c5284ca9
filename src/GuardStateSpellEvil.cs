/*
 * Spell state for the Evil side: entry looks up the talent for Player.SkillId and plays the clip
 * named by its ID. Once the animation stops, OnProcess returns to "guard_idle" and sends a finish
 * packet.
 */
using UnityEngine;
using System.Collections;
using DB;

public class GuardStateSpellEvil : AbstractGuardState {

    public GuardStateSpellEvil(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_spell"; }
    }

    public override Hashtable Data
    {
        get;
        set;
    }

    public override void OnEnter()
    {
        var info = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(Player.SkillId);
        // With no talent info no clip starts, so unless another animation is still playing, the
        // state leaves at the first OnProcess call.
        if (info != null)
        {
            DragonKnightUtils.UpdateAndPlay(info.ID, Player);
        }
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
