/// <summary>
/// A queued script command: it stays in GameDataManager.mScriptCommands for counter fixed steps.
/// </summary>
public class CmdAction
{
	public int counter;
}
