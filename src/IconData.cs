/// <summary>
/// What an icon shows: an optional image path and the texts of its labels, in order (one text
/// beside the icon, or several for an Icon's labels).
/// </summary>
public class IconData
{
	public string iconPath;
	public string text;
	public string[] contents;

	public IconData(string iconPath, string text)
	{
		this.iconPath = iconPath;
		this.text = text;
		contents = new string[] { text };
	}

	public IconData(string iconPath, string[] contents)
	{
		this.iconPath = iconPath;
		this.contents = contents;
		text = contents != null && contents.Length > 0 ? contents[0] : null;
	}
}
