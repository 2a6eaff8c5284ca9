/*
 * Shows one caption and value, with the caption localized from nameKey and followed by a colon.
 */
using UnityEngine;

public class PlayerProfileLabelPair : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel valueLabel;

    public void UpdateUI(string nameKey, string value)
    {
        nameLabel.text = Utils.XLAT(nameKey) + ":";    
        valueLabel.text = value;
    }
}
