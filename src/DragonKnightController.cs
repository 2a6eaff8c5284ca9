using UnityEngine;

/// <summary>
/// The dungeon's parts: the room view, the battle sounds, the battle HUD and the battle scene (the
/// parent of the scene-wide effects). It runs the battle each frame; the knight's turn counts the
/// HUD's skill cooldowns down.
/// </summary>
public class DragonKnightController : MonoBehaviour
{
	public RoomHud RoomHud;
	public BattleAudio BattleAudio;
	public DragonKnightBattleHud BattleHud;
	public Transform BattleScene;

	void OnEnable()
	{
		BattleManager.Instance.onTurnStarted += OnTurnStarted;
	}

	void OnDisable()
	{
		BattleManager.Instance.onTurnStarted -= OnTurnStarted;
	}

	void OnTurnStarted(RoundPlayer trigger)
	{
		if (trigger is RoundPlayerMoral)
		{
			BattleHud.DecreaseCDTime();
		}
	}

	void Update()
	{
		BattleManager.Instance.Process();
	}
}
