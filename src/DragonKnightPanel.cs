/*
 * Shows a dragon knight's portrait, chosen by gender, and its localized name; a null knight leaves
 * the panel as it was.
 */
using DB;
using UnityEngine;

public class DragonKnightPanel : MonoBehaviour
{
    public UITexture m_DKPortrait;
    public UILabel m_DKName;

    public void SetData(DragonKnightData dkData)
    {
        if(dkData != null)
        {
            // Female uses image_0 and any other gender image_1.
            var imageKey = (dkData.Gender == DragonKnightGender.Female) ? "dragon_knight_image_0" : "dragon_knight_image_1";
            BuilderFactory.Instance.HandyBuild(m_DKPortrait, "Texture/DragonKnight/DungeonTexture/" + imageKey);
            m_DKName.text = Utils.XLAT(dkData.Name);
        }
    }
}
