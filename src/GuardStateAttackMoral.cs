/*
 * Attack state for the Moral side that completes inside OnEnter. It plays the attack sound and a
 * blade-trail effect on the current target, sends a DragonKnightPacketHit with this player's id
 * and returns to "guard_idle", without waiting on any animation.
 */
using UnityEngine;
using System.Collections;

public class GuardStateAttackMoral : AbstractGuardState {

    public GuardStateAttackMoral(RoundPlayer player) : base(player)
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
        long targetId = BattleManager.Instance.TargetId;
        RoundPlayer enemy = BattleManager.Instance.GetPlayer(targetId);
        DragonKnightSystem.Instance.Controller.BattleAudio.Play("Prefab/DragonKnight/Objects/SFX/dragon_knight_standard_atk_1", false);
        // The effect goes on the direct child named "Action" of the target's animation object, at
        // zero offset and rotation and unit scale.
        GameObject go = GuardVFXHelper.GetAttachPoint(enemy.Animation.gameObject, "Action");
        GuardVFXHelper.PlayVFX("Prefab/DragonKnight/Objects/VFX/fx_blade_trail", Vector3.zero, Vector3.zero, Vector3.one, go.transform);
        BattleManager.Instance.SendPacket(new DragonKnightPacketHit(Player.PlayerId));
        Player.StateMacine.SetState("guard_idle");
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
