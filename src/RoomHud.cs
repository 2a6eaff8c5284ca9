using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of the room: its camera and ground. A shake moves the camera about its place for a
/// moment, then puts it back; its strength and time are the UI configuration's.
/// </summary>
public class RoomHud : MonoBehaviour
{
	public Camera RoomCamera;
	public Transform RoomGroundTransform;

	Vector3 m_CameraPlace;
	bool m_Shaking;

	public void ShakeRoom()
	{
		Shake("shake_");
	}

	public void SamllShakeRoom()
	{
		Shake("small_shake_");
	}

	void Shake(string kind)
	{
		if (RoomCamera == null)
		{
			return;
		}
		Dictionary<string, float> configuration = DragonKnightUIConfiguration.Instance.GetConfiguration();
		StopAllCoroutines();
		if (!m_Shaking)
		{
			m_CameraPlace = RoomCamera.transform.localPosition;
		}
		StartCoroutine(Shaking(configuration[kind + "strength"], configuration[kind + "time"]));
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
