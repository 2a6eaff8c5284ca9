using UnityEngine;

/// <summary>
/// The lord's equipment.
/// </summary>
public class EquipmentManager
{
	static EquipmentManager _instance;

	public static EquipmentManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EquipmentManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Nothing to set up: no script of the build reads this manager.
	/// </summary>
	public void Init()
	{
	}

	/// <summary>
	/// Drops the instance; the next run starts a new one.
	/// </summary>
	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Colours the label by quality: 1 white, 2 green, 3 blue, 4 purple, 5 and above orange.
	/// </summary>
	public void ConfigQualityLabelWithColor(UILabel label, int quality)
	{
		Color[] colors = { Color.white, new Color(0.29f, 0.8f, 0.2f), new Color(0.25f, 0.6f, 1f), new Color(0.75f, 0.35f, 1f), new Color(1f, 0.6f, 0.1f) };
		label.color = colors[Mathf.Clamp(quality, 1, colors.Length) - 1];
	}
}
