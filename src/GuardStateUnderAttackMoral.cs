/*
 * Hit-reaction state for the Moral side. Entry shakes the room slightly, starts the hit effect on
 * the player and plays effects from the attacker's skill script. When the delay from
 * Utils.ExecuteInSecs fires, the effect stops, Health picks "guard_death" or "guard_idle", and a
 * finish packet is sent either way. Dispose stops the effect and cancels a pending delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuardStateUnderAttackMoral : AbstractGuardState {
    private Coroutine _delayCoroutine;

    public GuardStateUnderAttackMoral(RoundPlayer player) : base(player)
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
        DragonKnightSystem.Instance.Controller.RoomHud.SamllShakeRoom();
        // The cast, here and in Dispose, expects the player to be a RoundPlayerMoral.
        var player = Player as RoundPlayerMoral;
        player.PlayerVFX("Prefab/DragonKnight/Objects/VFX/fx_moral_under_attack");
        PlaySkillVFX();

        _delayCoroutine = Utils.ExecuteInSecs(1, () =>
            {
                player.StopVFX();
                _delayCoroutine = null;
                // Health is read when the delay fires, not on entry, so any change in between
                // counts.
                if (Player.Health <= 0)
                {
                    Player.StateMacine.SetState("guard_death");
                }
                else
                {
                    Player.StateMacine.SetState("guard_idle");
                }
                // Sent on both paths, since GuardStateDeathMoral sends nothing itself.
                BattleManager.Instance.SendPacket(new DragonKnightPacketFinish(Player.PlayerId));
            }
        );
    }

    public override void OnProcess()
    {
    }

    public override void OnExit()
    {
    }

    public override void Dispose()
    {
        var player = Player as RoundPlayerMoral;
        player.StopVFX();

        if (_delayCoroutine != null)
        {
            Utils.StopCoroutine(_delayCoroutine);
            _delayCoroutine = null;
        }
    }

    void PlaySkillVFX()
    {
        // The attacker is BattleManager's Trigger, and the script path is
        // "Prefab/DragonKnight/Objects/UnderAttack/" plus its talent ID. A missing attacker,
        // animation, talent info or script skips the effects without error.
        var enemy = BattleManager.Instance.Trigger;
        if (enemy != null && enemy.Animation && enemy.Animation.gameObject)
        {
            var info = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(enemy.SkillId);
            if (info != null)
            {
                var path = "Prefab/DragonKnight/Objects/UnderAttack/" + info.ID;
                TextAsset script = AssetManager.Instance.HandyLoad(path, null) as TextAsset;
                if (script)
                {
                    Dictionary<string, GuardAction> actions = null;
                    // Actions are anchored to the battle scene object, and each runs with this
                    // defending player.
                    actions = GuardEventDataParser.ParseActions(DragonKnightSystem.Instance.Controller.BattleScene.gameObject, script);

                    if (actions != null)
                    {
                        var enumerator = actions.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            var action = enumerator.Current.Value;
                            action.Process(Player);
                        }
                    }
                }
            }
        }
    }
}
