using System;
using UnityEngine;

/// <summary>
/// The camera over the mini map: it looks at a point of the kingdom slices, and a tap (the
/// FingerGestures message) tells OnClicked the tile under the finger, in the kingdom it falls in.
/// </summary>
public class MiniMapCamera : MonoBehaviour
{
	const float DISTANCE = 100f;

	public Action<Coordinate> OnClicked;
	public MiniMapController Center { get; set; }
	public ActiveKingdom Kingdom { get; set; }

	Camera m_Camera;

	Camera EngineCamera
	{
		get
		{
			if (m_Camera == null)
			{
				m_Camera = GetComponent<Camera>() ?? gameObject.AddComponent<Camera>();
				m_Camera.orthographic = true;
				m_Camera.orthographicSize = MiniMapSystem.Inner.y / 2;
			}
			return m_Camera;
		}
	}

	/// <summary>
	/// Looks at the tile of the centre kingdom.
	/// </summary>
	public void MoveTo(int x, int y)
	{
		LookAt(Center.ConvertXYToWorldPoint(x, y));
	}

	public void SwitchKingdom(Vector2 target, Action callback)
	{
		LookAt(target);
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// The tile under a screen position, or false outside the active kingdoms.
	/// </summary>
	bool GetTileAt(Vector2 screenPosition, out Coordinate tile)
	{
		Ray ray = EngineCamera.ScreenPointToRay(screenPosition);
		float distance;
		new Plane(Vector3.back, Vector3.zero).Raycast(ray, out distance);
		Vector3 point = ray.GetPoint(distance);
		int kx = Mathf.FloorToInt(point.x / MiniMapSystem.Inner.x);
		int ky = Mathf.CeilToInt(point.y / MiniMapSystem.Inner.y);
		ActiveKingdom kingdom = PVPMapData.FindKingdomByLocation(kx, ky);
		tile = new Coordinate();
		if (kingdom == null)
		{
			return false;
		}
		tile.K = kingdom.WorldID;
		tile.X = Mathf.FloorToInt((point.x / MiniMapSystem.Inner.x - kx) * PVPMapData.TilesPerKingdom.x);
		tile.Y = Mathf.FloorToInt((ky - point.y / MiniMapSystem.Inner.y) * PVPMapData.TilesPerKingdom.y);
		return true;
	}

	void OnTap(TapGesture gesture)
	{
		Coordinate tile;
		if (OnClicked != null && GetTileAt(gesture.Position, out tile))
		{
			OnClicked(tile);
		}
	}

	void LookAt(Vector2 point)
	{
		EngineCamera.transform.position = new Vector3(point.x, point.y, -DISTANCE);
	}
}
