using System;
using UnityEngine;

/// <summary>
/// Hands the end-of-clip animation event (OnAnimationEnd) on to onAnimationEnd.
/// </summary>
public class AnimationEventReceiver : MonoBehaviour
{
	public Action onAnimationEnd;

	void OnAnimationEnd()
	{
		if (onAnimationEnd != null)
		{
			onAnimationEnd();
		}
	}
}
