/// <summary>
/// An icon with the text shown beside it.
/// </summary>
public class IconData
{
	public string iconPath;
	public string text;

	public IconData(string iconPath, string text)
	{
		this.iconPath = iconPath;
		this.text = text;
	}
}
