using UI;
using UnityEngine;

/// <summary>
/// The guided tutorials. Each one's record (the step reached, "finished" once done) is kept on
/// the device; a started tutorial runs in TutorialManager until its last step finishes it.
/// </summary>
public class NewTutorial
{
	public static bool skipTutorial;

	private static NewTutorial s_Instance;

	private string m_Current;

	public static NewTutorial Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new NewTutorial();
			}
			return s_Instance;
		}
	}

	public string GetRecordPoint(string id)
	{
		return PlayerPrefs.GetString(id, string.Empty);
	}

	public void InitTutorial(string id)
	{
		m_Current = id;
	}

	/// <summary>
	/// Runs the current tutorial on from the step of its record: it shows its step, and the player
	/// going on from the last step finishes it.
	/// </summary>
	public void LoadTutorialData(string record)
	{
		TutorialManager.Instance.IsRunning = true;
		UIManager.inst.OpenPopup("Tutorial/TutorialPopup", new TutorialPopup.Parameter { tutorial = m_Current });
	}

	/// <summary>
	/// The last step: the tutorial is recorded finished and ends.
	/// </summary>
	public void Finish()
	{
		PlayerPrefs.SetString(m_Current, "finished");
		TutorialManager.Instance.Finish();
	}
}
