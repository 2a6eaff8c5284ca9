using UnityEngine;

/// <summary>
/// The dragon-knight dungeon mode. Setup makes the dungeon's scene object with its controller and
/// the controller's parts from their prefabs, Show puts it on screen, enters the run's room and
/// tells GameEngine the mode is ready; Hide takes it off screen and Shutdown removes it. The room
/// manager knows the room the knight is in.
/// </summary>
public class DragonKnightSystem
{
	static DragonKnightSystem _instance;

	GameObject _root;

	public static DragonKnightSystem Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DragonKnightSystem();
			}
			return _instance;
		}
	}

	/// <summary>
	/// True while the dungeon is on screen.
	/// </summary>
	public bool IsReady { get; private set; }

	/// <summary>
	/// The dungeon's controller; null before Setup and after Shutdown.
	/// </summary>
	public DragonKnightController Controller { get; private set; }

	public RoomManager RoomManager = new RoomManager();

	public void Setup()
	{
		if (_root == null)
		{
			_root = new GameObject("DragonKnightSystem");
			_root.SetActive(false);
			Controller = _root.AddComponent<DragonKnightController>();
			Controller.RoomHud = CreatePart("RoomHud").GetComponent<RoomHud>();
			Controller.BattleAudio = CreatePart("BattleAudio").GetComponent<BattleAudio>();
			Controller.BattleHud = CreatePart("DragonKnightBattleHud").GetComponent<DragonKnightBattleHud>();
			Controller.BattleScene = CreatePart("BattleScene").transform;
		}
	}

	/// <summary>
	/// A copy of the mode's prefab of that name under the dungeon's object.
	/// </summary>
	GameObject CreatePart(string name)
	{
		return (GameObject)Object.Instantiate(AssetManager.Instance.HandyLoad(DragonKnightUtils.SYSTEM_PATH + name, typeof(GameObject)), _root.transform);
	}

	public void Show()
	{
		Setup();
		_root.SetActive(true);
		IsReady = true;
		RoomManager.EnterCurrentRoom();
		if (GameEngine.IsAvailable)
		{
			GameEngine.Instance.GameModeReady();
		}
	}

	public void Hide()
	{
		if (_root != null)
		{
			_root.SetActive(false);
		}
		IsReady = false;
	}

	public void Shutdown()
	{
		Hide();
		if (_root != null)
		{
			Object.Destroy(_root);
			_root = null;
			Controller = null;
		}
	}
}
