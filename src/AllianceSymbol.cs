using UnityEngine;

/// <summary>
/// An alliance's emblem in the UI: flag, shield and pattern sprites from the packed symbol code
/// (flag in bits 0-7, shield in 8-15, pattern in 16-23).
/// </summary>
public class AllianceSymbol : MonoBehaviour
{
	public UISprite flag;
	public UISprite shield;
	public UISprite pattern;

	public void SetSymbols(int symbolCode)
	{
		flag.spriteName = string.Format("icon_alliance_flag_{0:00}", (symbolCode & 0xFF) + 1);
		shield.spriteName = string.Format("icon_alliance_shield_{0:00}", ((symbolCode >> 8) & 0xFF) + 1);
		pattern.spriteName = string.Format("icon_alliance_pattern_{0:00}", ((symbolCode >> 16) & 0xFF) + 1);
	}
}
