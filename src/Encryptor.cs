/// <summary>
/// The encryption of the game's local data. No script of the build encrypts anything, so no key is
/// open and Close has nothing to close.
/// </summary>
public static class Encryptor
{
	public static void Close()
	{
	}
}
