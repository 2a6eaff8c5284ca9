using System.Collections.Generic;

/// <summary>
/// Plays the game's music and sound effects by name. It keeps what is playing: the background
/// music, the looping sounds and the last sound played.
/// </summary>
public class AudioManager
{
	private static AudioManager s_Instance;

	private List<string> m_Loops = new List<string>();

	public static AudioManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new AudioManager();
			}
			return s_Instance;
		}
	}

	public string CurrentBGM { get; private set; }

	public string LastSound { get; private set; }

	public void PlayBGM(string name)
	{
		CurrentBGM = name;
	}

	public void PlaySound(string name, bool loop)
	{
		LastSound = name;
		if (loop && !m_Loops.Contains(name))
		{
			m_Loops.Add(name);
		}
	}

	/// <summary>
	/// Stops the looping sounds, then plays the sound once.
	/// </summary>
	public void StopAndPlaySound(string name)
	{
		m_Loops.Clear();
		PlaySound(name, false);
	}

	/// <summary>
	/// Stops everything; the next Instance starts anew.
	/// </summary>
	public void Dispose()
	{
		m_Loops.Clear();
		CurrentBGM = null;
		LastSound = null;
		s_Instance = null;
	}
}
