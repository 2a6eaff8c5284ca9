using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The clouds that cover the screen while the game changes view (UIManager.inst.Cloud). CoverCloud
/// brings them in and calls back once the screen is covered; PokeCloud parts them and calls back once
/// they are gone. HadCloud holds from the start of a cover until the clouds are gone.
/// </summary>
public class CloudCover : MonoBehaviour
{
	public GameObject clouds;
	public float moveSeconds = 0.5f;

	int m_Moves;

	public bool HadCloud { get; private set; }

	void Awake()
	{
		clouds.SetActive(false);
	}

	public void CoverCloud(Action onCovered)
	{
		HadCloud = true;
		clouds.SetActive(true);
		StartCoroutine(Move(++m_Moves, false, onCovered));
	}

	/// <summary>
	/// Parts the clouds; with none up, calls back at once.
	/// </summary>
	public void PokeCloud(Action onCleared)
	{
		if (!HadCloud)
		{
			if (onCleared != null)
			{
				onCleared();
			}
			return;
		}
		StartCoroutine(Move(++m_Moves, true, onCleared));
	}

	IEnumerator Move(int move, bool clear, Action done)
	{
		yield return new WaitForSeconds(moveSeconds);
		// A cover started after this poke keeps the clouds up.
		if (clear && move == m_Moves)
		{
			HadCloud = false;
			clouds.SetActive(false);
		}
		if (done != null)
		{
			done();
		}
	}
}
