using System.Collections;

/// <summary>
/// The game's shared run-time data: the script commands waiting their turn (CmdAction), counted
/// down by GameEngine each fixed step.
/// </summary>
public class GameDataManager
{
	static GameDataManager _inst;

	public ArrayList mScriptCommands = new ArrayList();

	public static GameDataManager inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new GameDataManager();
			}
			return _inst;
		}
	}
}
