using System.Collections;
using UnityEngine;

/// <summary>
/// The view of the room: its camera and ground. A shake moves the camera about its place for a
/// moment, then puts it back.
/// </summary>
public class RoomHud : MonoBehaviour
{
	public Camera RoomCamera;
	public Transform RoomGroundTransform;

	Vector3 m_CameraPlace;
	bool m_Shaking;

	public void ShakeRoom()
	{
		Shake(0.3f, 0.4f);
	}

	public void SamllShakeRoom()
	{
		Shake(0.1f, 0.2f);
	}

	void Shake(float strength, float seconds)
	{
		if (RoomCamera == null)
		{
			return;
		}
		StopAllCoroutines();
		if (!m_Shaking)
		{
			m_CameraPlace = RoomCamera.transform.localPosition;
		}
		StartCoroutine(Shaking(strength, seconds));
	}

	IEnumerator Shaking(float strength, float seconds)
	{
		m_Shaking = true;
		Transform camera = RoomCamera.transform;
		for (float end = Time.time + seconds; Time.time < end; )
		{
			camera.localPosition = m_CameraPlace + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f);
			yield return null;
		}
		camera.localPosition = m_CameraPlace;
		m_Shaking = false;
	}
}
