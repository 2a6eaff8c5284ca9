using UnityEngine;

/// <summary>
/// Puts a player's portrait on a texture widget: the uploaded avatar when there is one, else the
/// default portrait of that path.
/// </summary>
public class CustomIconLoader
{
	static CustomIconLoader _instance;

	public static CustomIconLoader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CustomIconLoader();
			}
			return _instance;
		}
	}

	public void requestCustomIcon(UITexture texture, string defaultPath, string customIcon, bool flag = false)
	{
		string path = string.IsNullOrEmpty(customIcon) ? defaultPath : customIcon;
		texture.mainTexture = Resources.Load<Texture>(path);
	}
}
