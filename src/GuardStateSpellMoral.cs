/*
 * Spell state for the Moral side that does its work in a callback. Entry plays the activation
 * sound, starts the skill's cooldown on the HUD and queues a kill-stack item. The state stays
 * "guard_spell" until the HUD runs that item's callback. The callback then loads the skill's
 * action script, runs its actions for this player, sends a DragonKnightPacketSpellHit and returns
 * to "guard_idle".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuardStateSpellMoral : AbstractGuardState {

    public GuardStateSpellMoral(RoundPlayer player) : base(player)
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
        DragonKnightSystem.Instance.Controller.BattleAudio.Play("Prefab/DragonKnight/Objects/SFX/dragon_knight_activate_skill", false);
        DragonKnightSystem.Instance.Controller.BattleHud.TriggerCoolDownTimer(Player.SkillId);
        DragonKnightSystem.Instance.Controller.BattleHud.AddKillStackItem(Player.SkillId, () =>
        {
            // When the system is not ready, or the room holds no monsters, boss or player, the
            // callback does nothing: no packet is sent and the state is not changed.
            if (DragonKnightSystem.Instance.IsReady && 
               (DragonKnightSystem.Instance.RoomManager.CurrentRoom.ContainsMonsters() || DragonKnightSystem.Instance.RoomManager.CurrentRoom.ContainsBoss() || DragonKnightSystem.Instance.RoomManager.CurrentRoom.ContainsPlayer()))
            {
                var targetId = BattleManager.Instance.TargetId;
                RoundPlayer enemy = BattleManager.Instance.GetPlayer(targetId);
                // Returning here also skips the spell-hit packet and the return to idle.
                if (enemy == null || !enemy.Animation || !enemy.Animation.gameObject)
                {
                    return;
                }
                var info = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(Player.SkillId);
                if (info != null)
                {
                    // An ID of 1001, for example, loads "Prefab/DragonKnight/Objects/Skills/1001".
                    var path = "Prefab/DragonKnight/Objects/Skills/" + info.ID;
                    TextAsset script = AssetManager.Instance.HandyLoad(path, null) as TextAsset;
                    if (script)
                    {
                        Dictionary<string, GuardAction> actions = null;
                        // The object given to each action's Decode is the battle scene object when
                        // info.IsMyself() is true, and the target's animation object otherwise.
                        if (info.IsMyself() )
                        {
                            actions = GuardEventDataParser.ParseActions(DragonKnightSystem.Instance.Controller.BattleScene.gameObject, script);
                        }
                        else
                        {
                            actions = GuardEventDataParser.ParseActions(enemy.Animation.gameObject, script);
                        }
                        
                        // ParseActions returns null when the script has no "Actions" list.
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
                // Reached even when the talent info or the script is missing, so the packet and
                // the idle return still happen, just without effects.
                BattleManager.Instance.SendPacket(new DragonKnightPacketSpellHit(Player.PlayerId));
                Player.StateMacine.SetState("guard_idle");
            }
        });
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
