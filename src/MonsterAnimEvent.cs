using UnityEngine;

/// <summary>
/// Plays a monster's reactions to map events on its animator: the hit animation when it is
/// attacked.
/// </summary>
public class MonsterAnimEvent : MonoBehaviour
{
	public const string HIT_TRIGGER = "Hit";

	[SerializeField]
	private Animator m_Animator;

	public void TriggerEvent(PVPEventType eventType)
	{
		Animator animator = m_Animator != null ? m_Animator : GetComponentInChildren<Animator>(true);
		if (animator == null)
		{
			return;
		}
		switch (eventType)
		{
			case PVPEventType.Attack:
				animator.SetTrigger(HIT_TRIGGER);
				break;
		}
	}
}
