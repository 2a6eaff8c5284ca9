/*
 * Enhance state for the Moral side: entry schedules a finish packet through Utils.ExecuteInSecs
 * with 1, and the state never changes itself.
 */
using UnityEngine;
using System.Collections;

public class GuardStateEnhanceMoral : AbstractGuardState {
    /// <summary>
    /// Cleared when the delay fires, so Dispose stops only a delay that is still pending.
    /// </summary>
    private Coroutine _delayCoroutine;

    public GuardStateEnhanceMoral(RoundPlayer player) : base(player)
    {
    }

    public override string Key
    {
        get { return "guard_enhance"; }
    }

    public override Hashtable Data
    {
        get;
        set;
    }

    public override void OnEnter()
    {
        _delayCoroutine = Utils.ExecuteInSecs(1, 
            delegate()
            {
                _delayCoroutine = null;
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
        // The cast expects a RoundPlayerMoral. Stopping the pending delay here keeps the finish
        // packet from being sent after disposal.
        var player = Player as RoundPlayerMoral;
        player.StopVFX();

        if (_delayCoroutine != null)
        {
            Utils.StopCoroutine(_delayCoroutine);
            _delayCoroutine = null;
        }
    }
}
