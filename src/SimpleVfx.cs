using UnityEngine;

/// <summary>
/// An effect that plays at a place: Play shows it at the parent's place moved by offset, turned
/// by rotation and sized by scale; Attach makes it follow the parent.
/// </summary>
public class SimpleVfx : MonoBehaviour, IVfx
{
	public Vector3 offset = Vector3.zero;
	public Vector3 rotation = Vector3.zero;
	public Vector3 scale = Vector3.one;

	public void Play(Transform parent)
	{
		transform.position = parent.TransformPoint(offset);
		transform.rotation = parent.rotation * Quaternion.Euler(rotation);
		transform.localScale = scale;
		gameObject.SetActive(true);
	}

	public void Attach(Transform parent, Vector3 position, Vector3 rotation, Vector3 scale)
	{
		transform.SetParent(parent, false);
		transform.localPosition = position;
		transform.localEulerAngles = rotation;
		transform.localScale = scale;
	}
}
