/*
 * Shows a localized type name and a count, hiding the count label when the count is zero.
 */
#region

using I2.Loc;
using UnityEngine;

#endregion

public class TypeInfo : MonoBehaviour
{
    public class Data
    {
        public string name;
        public long count;
    }

    public new UILabel name;
    public UILabel count;

    public void SeedData(TypeInfo.Data d)
    {
        // The localization key is the data name plus "_name".
        name.text = ScriptLocalization.Get(d.name + "_name", true);
        if (d.count == 0L)
        {
            count.gameObject.SetActive(false);
        }
        else
        {
            count.gameObject.SetActive(true);
            count.text = d.count.ToString();
        }
    }
}
