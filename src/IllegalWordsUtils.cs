/// <summary>
/// The filter of words players may not write. No script of the build checks a text, so no word list
/// is loaded and Dispose has nothing to drop.
/// </summary>
public static class IllegalWordsUtils
{
	public static void Dispose()
	{
	}
}
