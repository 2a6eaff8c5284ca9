/// <summary>
/// One button of the ring menu (touch circle) around a tile: its icon (atlas and sprite), its
/// label key and what a tap runs. A disabled button is shown grey and runs nothing; a tap on it
/// shows its message (disabledToastKey: a localization key, or a text) or runs its
/// disabled-click event.
/// </summary>
public class CityCircleBtnPara
{
	public AtlasType atlas;
	public string spriteName;
	public string labelKey;
	public EventDelegate onClick;
	public bool enabled;
	public string disabledToastKey;
	public EventDelegate onDisabledClick;
	public object userData;

	public CityCircleBtnPara(AtlasType atlas, string spriteName, string labelKey, EventDelegate onClick, bool enabled = true, string disabledToastKey = null, EventDelegate onDisabledClick = null, object userData = null)
	{
		this.atlas = atlas;
		this.spriteName = spriteName;
		this.labelKey = labelKey;
		this.onClick = onClick;
		this.enabled = enabled;
		this.disabledToastKey = disabledToastKey;
		this.onDisabledClick = onDisabledClick;
		this.userData = userData;
	}
}
