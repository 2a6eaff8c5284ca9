/*
 * Pre-battle splash for a dragon knight PVP fight, with the local player and knight on the left
 * and the opponent passed in the parameter on the right. Starting the game closes the splash. It
 * then either begins the battle at once or first runs the PVP tutorial, starting the battle when
 * that tutorial finishes.
 */
using UI;

public class DragonKnightPVPSplashPopup : Popup
{
    public class Parameter : Popup.PopupParameter
    {
        public DB.UserData target;
        public DB.DragonKnightData targetDK;
    }

    public DragonKnightUserPanel m_LeftUser;
    public DragonKnightUserPanel m_RightUser;
    public DragonKnightPanel m_LeftDK;
    public DragonKnightPanel m_RightDK;

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        AudioManager.Instance.StopAndPlaySound("sfx_dragon_knight_battle_boss");
        var param = orgParam as Parameter;
        m_LeftUser.SetData(PlayerData.inst.userData);
        m_LeftDK.SetData(PlayerData.inst.dragonKnightData);
        m_RightUser.SetData(param.target);
        m_RightDK.SetData(param.targetDK);
    }

    public void OnStartGame()
    {
        UIManager.inst.ClosePopup(ID);
        // The tutorial runs only while tutorials are not skipped and its record point is not
        // "finished".
        if (NewTutorial.skipTutorial == false)
        {
            string recordJson = NewTutorial.Instance.GetRecordPoint("Tutorial_pvp_dragon_rider");
            if ("finished" != recordJson)
            {
                // While another tutorial is running, neither this tutorial nor the battle starts
                // from here.
                if (TutorialManager.Instance.IsRunning)
                    return;

                NewTutorial.Instance.InitTutorial("Tutorial_pvp_dragon_rider");
                NewTutorial.Instance.LoadTutorialData(recordJson);
                // The battle waits for the finish event instead of starting now.
                TutorialManager.Instance.onTutotialFinished += OnTutorialFinished;
                return;
            }
        }
        BattleManager.Instance.Start();
    }

    private void OnTutorialFinished()
    {
        BattleManager.Instance.Start();
        // Unsubscribing keeps later tutorial completions from starting another battle.
        TutorialManager.Instance.onTutotialFinished -= OnTutorialFinished;
    }
}
