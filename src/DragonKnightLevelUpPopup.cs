/*
 * Shows the level-up popup: a localized level label, a banner texture and a character preview,
 * plus a sound. The preview is detached from the popup on open and destroyed explicitly on close.
 */
using KingdomUtils;
using UI;
using UnityEngine;
using UI.DragonKnight;

public class DragonKnightLevelUpPopup : Popup 
{
    public class Parameter : PopupParameter
    {
        public DB.DragonKnightData dragonKnightData;
    }

    public UILabel m_Level;
    public UITexture m_Banner;
    public DragonKnightPreview m_Preview;

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        // Assumes the caller passed this popup's Parameter, because dragonKnightData is read
        // without a null check.
        var param = orgParam as Parameter;

        m_Level.text = Utils.XLAT("barracks_02_uppercase_level") + " " + param.dragonKnightData.Level.ToString();

        // Detaching the preview places it at the scene root, so its position and scale are reset
        // to the root origin and unit size.
        m_Preview.transform.parent = null;
        m_Preview.transform.localPosition = Vector3.zero;
        m_Preview.transform.localScale = Vector3.one;

        BuilderFactory.Instance.HandyBuild(m_Banner, "Texture/lord_level_up_banner");

        // The preview gender comes from the current PlayerData, not from the passed parameter.
        m_Preview.InitializeCharacter(PlayerData.inst.dragonKnightData.Gender);

        AudioManager.Instance.StopAndPlaySound("sfx_ui_dragon_levelup");
    }

    public override void OnClose(UIControler.UIParameter orgParam)
    {
        base.OnClose(orgParam);
        // The preview no longer sits under the popup, so it has to be destroyed here explicitly.
        GameObject.Destroy(m_Preview.gameObject);
    }

    public void OnClosePressed()
    {
        UIManager.inst.ClosePopup(ID);
    }
}
