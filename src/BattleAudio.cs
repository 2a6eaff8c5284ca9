using UnityEngine;

/// <summary>
/// The battle's sounds, by their asset path.
/// </summary>
public class BattleAudio : MonoBehaviour
{
	public void Play(string path, bool loop)
	{
		AudioManager.Instance.PlaySound(path, loop);
	}
}
