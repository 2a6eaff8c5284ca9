/*
 * Draws one benefit row: the property name, the source value formatted by the property's format,
 * and up or down arrows with green, red or grey text from comparing source with target.
 */
using UnityEngine;

public class DragonKnightPVPBenefitRenderer : MonoBehaviour
{
    public UILabel m_BenefitName;
    public UILabel m_BenefitValue;
    public GameObject Up;
    public GameObject Down;

    public void SetData(PropertyDefinition property, float source, float target)
    {
        // For a negative source the comparison flips: source -5 against target -3 counts as up, as
        // does source 5 against 3. Equal values show neither arrow and grey text.
        var isNegative = source < 0;
        var isUp = isNegative ? source < target : source > target;
        var isDown = isNegative ? source > target : source < target;

        Up.SetActive(isUp);
        Down.SetActive(isDown);

        m_BenefitName.text = property.Name;
        m_BenefitValue.text = Utils.GetBenefitValueString(property.Format, source);

        if (isUp)
        {
            m_BenefitValue.color = new Color32(67, 224, 36, 255);
        }
        else if (isDown)
        {
            m_BenefitValue.color = new Color32(255, 38, 16, 255);
        }
        else
        {
            m_BenefitValue.color = new Color32(207, 207, 207, 255);
        }
    }
}
