using UnityEngine;

/// <summary>
/// A legend card: its name and, when asked, its level.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class ParliamentHeroItem : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelLevel;

	DB.LegendCardData _data;

	public void SetData(DB.LegendCardData data)
	{
		_data = data;
		labelName.text = I2.Loc.ScriptLocalization.Get("legend_name_" + data.legendId);
		labelLevel.text = "Lv." + data.level;
	}

	public void ShowlabelLevel(bool show)
	{
		labelLevel.gameObject.SetActive(show);
	}
}
