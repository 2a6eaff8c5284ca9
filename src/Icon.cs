using UnityEngine;

/// <summary>
/// A general item widget: an optional image and labels filled in order from its data's texts.
/// </summary>
public class Icon : MonoBehaviour
{
	public UITexture texture;
	public UILabel[] labels = new UILabel[0];

	public void FeedData(IconData data)
	{
		if (texture != null)
		{
			NGUITools.SetActive(texture.gameObject, !string.IsNullOrEmpty(data.iconPath));
			if (!string.IsNullOrEmpty(data.iconPath))
			{
				BuilderFactory.Instance.HandyBuild(texture, data.iconPath);
			}
		}
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].text = data.contents != null && i < data.contents.Length ? data.contents[i] : string.Empty;
		}
	}

	/// <summary>
	/// Lets go of the image it shows.
	/// </summary>
	public void Dispose()
	{
		if (texture != null)
		{
			texture.mainTexture = null;
		}
	}
}
