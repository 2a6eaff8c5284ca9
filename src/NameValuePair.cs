/// <summary>
/// One row of a profile table: the term of its name and the value shown.
/// </summary>
public class NameValuePair
{
	public string nameKey;
	public string value;
}
