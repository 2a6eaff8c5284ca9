/// <summary>
/// What an Icon shows: an optional image path and the texts of its labels, in order.
/// </summary>
public class IconData
{
	public string image;
	public string[] contents;

	public IconData(string image, string[] contents)
	{
		this.image = image;
		this.contents = contents;
	}
}
