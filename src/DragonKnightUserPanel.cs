using UnityEngine;

/// <summary>
/// A player's portrait and name (with the alliance tag) beside a knight.
/// </summary>
public class DragonKnightUserPanel : MonoBehaviour
{
	public UITexture m_UserIcon;
	public UILabel m_UserName;

	public void SetData(DB.UserData userData)
	{
		CustomIconLoader.Instance.requestCustomIcon(m_UserIcon, userData.PortraitIconPath, userData.Icon);
		m_UserName.text = userData.userName_Alliance_Name;
	}
}
