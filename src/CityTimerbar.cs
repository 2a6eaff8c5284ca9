using UnityEngine;

/// <summary>
/// The bar over a city building that shows how far its job is: it sits on the building, and each
/// update shows the job's progress and the time left, with what the building is doing.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class CityTimerbar : MonoBehaviour
{
	public UIProgressBar progressBar;
	public UILabel timeLabel;
	public UILabel targetLabel;

	long m_JobId;

	public void SetDetails(long jobId, string targetName, TimerType type)
	{
		m_JobId = jobId;
		targetLabel.text = string.IsNullOrEmpty(targetName) ? string.Empty : Utils.XLAT(targetName);
	}

	public void Open(Transform mount)
	{
		transform.SetParent(mount, false);
		gameObject.SetActive(true);
		OnUpdate(0);
	}

	public void OnUpdate(double delta)
	{
		Job job = JobManager.Instance.GetUnfinishedJob(m_JobId);
		if (job == null)
		{
			return;
		}
		double left = job.LeftTimeInMillisecond();
		progressBar.value = job.Duration() > 0 ? Mathf.Clamp01(1f - (float)(left / job.Duration())) : 1f;
		timeLabel.text = Utils.FormatTime(job.LeftTime());
	}
}
