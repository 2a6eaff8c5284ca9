/*
 * Fills one player's half of the PVP result screen from user data, knight data and that side's
 * damage, heal and outcome.
 */
using UnityEngine;
using DB;

public class DragonKnightPVPResultPanel : MonoBehaviour
{
    public UITexture m_UserIcon;
    public UILabel m_UserName;
    public UILabel m_Result;
    public UITexture m_DKIcon;
    public UILabel m_DKName;
    public UILabel m_Level;
    public UILabel m_Damage;
    public UILabel m_Heal;

    public void SetData(UserData userData, DragonKnightData dkData, int damage, int heal, bool win)
    {
        CustomIconLoader.Instance.requestCustomIcon(m_UserIcon, userData.PortraitIconPath, userData.Icon);
        m_UserName.text = userData.userName_Alliance_Name;
        // Win text is green and loss text red, the same colours the benefit rows use for up and
        // down.
        m_Result.text = win ? Utils.XLAT("dragon_knight_pvp_success") : Utils.XLAT("dragon_knight_pvp_fail");
        if(win)
        {
            m_Result.color = new Color32(67, 224, 36, 255);
        }
        else
        {
            m_Result.color = new Color32(255, 38, 16, 255);
        }
        // Any gender other than Male uses the female portrait.
        var dkImageKey = (dkData.Gender == DragonKnightGender.Male) ? "dk_portrait_male" : "dk_portrait_female";
        BuilderFactory.Instance.HandyBuild(m_DKIcon, "Texture/DragonKnight/Portrait/" + dkImageKey);
        m_DKName.text = Utils.XLAT(dkData.Name);
        // The level is formatted as a string into the localized level text.
        m_Level.text = string.Format(Utils.XLAT("dragon_knight_level_num"), dkData.Level.ToString());
        m_Damage.text = string.Format(Utils.XLAT("dragon_knight_pvp_damage_num"), damage);
        m_Heal.text = string.Format(Utils.XLAT("dragon_knight_pvp_health_num"), heal);
    }
}
