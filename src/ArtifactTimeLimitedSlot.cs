using UnityEngine;

/// <summary>
/// The slot of a hero's time-limited artifact: its image and the time it has left, counted down
/// each second; the empty state when there is none or it has run out.
/// </summary>
public class ArtifactTimeLimitedSlot : MonoBehaviour
{
	public UITexture icon;
	public UILabel timeLeft;
	public GameObject empty;

	long m_EndTime;

	public int ArtifactId { get; private set; }

	public void RefreshForPlayer(long uid)
	{
		RefreshForPlayer(uid, true);
	}

	/// <summary>
	/// Shows the time-limited artifact of that player's hero; with countDown, the time left is
	/// updated each second until ClearData.
	/// </summary>
	public void RefreshForPlayer(long uid, bool countDown)
	{
		ClearData();
		DB.HeroData hero = DB.DBManager.inst.DB_hero.Get(uid);
		if (hero != null && hero.timeLimitedArtifactId != 0 && hero.timeLimitedArtifactEndTime > NetServerTime.inst.ServerTimestamp)
		{
			ArtifactId = hero.timeLimitedArtifactId;
			m_EndTime = hero.timeLimitedArtifactEndTime;
			BuilderFactory.Instance.HandyBuild(icon, "Texture/Artifact/artifact_" + ArtifactId);
			if (countDown)
			{
				Oscillator.Instance.secondEvent += OnSecond;
			}
		}
		UpdateView(NetServerTime.inst.ServerTimestamp);
	}

	/// <summary>
	/// Empties the slot and stops the countdown.
	/// </summary>
	public void ClearData()
	{
		if (Oscillator.IsAvailable)
		{
			Oscillator.Instance.secondEvent -= OnSecond;
		}
		ArtifactId = 0;
		m_EndTime = 0;
		UpdateView(0);
	}

	void OnSecond(int now)
	{
		if (now >= m_EndTime)
		{
			ClearData();
			return;
		}
		UpdateView(now);
	}

	void UpdateView(long now)
	{
		bool shown = ArtifactId != 0;
		NGUITools.SetActive(icon.gameObject, shown);
		NGUITools.SetActive(timeLeft.gameObject, shown);
		NGUITools.SetActive(empty, !shown);
		if (shown)
		{
			long left = m_EndTime - now;
			timeLeft.text = string.Format("{0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
		}
	}
}
