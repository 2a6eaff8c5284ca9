using UnityEngine;

/// <summary>
/// The dungeon's parts: the room view, the battle sounds, the battle HUD and the battle scene (the
/// parent of the scene-wide effects). It runs the battle each frame.
/// </summary>
public class DragonKnightController : MonoBehaviour
{
	public RoomHud RoomHud;
	public BattleAudio BattleAudio;
	public DragonKnightBattleHud BattleHud;
	public Transform BattleScene;

	void Update()
	{
		BattleManager.Instance.Process();
	}
}
