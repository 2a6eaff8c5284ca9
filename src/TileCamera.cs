using System;
using UnityEngine;

/// <summary>
/// The camera over the world map: it looks at a point of the map plane (the XY plane unless told
/// otherwise), moves there at once or smoothly, stays inside its boundary, zooms by its size, and
/// passes the taps and drags that FingerGestures sends to its object on to its listeners. A drag
/// pans the map while dragging is enabled.
/// </summary>
public class TileCamera : MonoBehaviour
{
	[SerializeField]
	private float m_NormalSize = 5f;
	[SerializeField]
	private float m_Distance = 100f;
	[SerializeField]
	private float m_MoveSpeed = 8f;

	private Camera m_Camera;
	private Plane m_XYPlane = new Plane(Vector3.back, Vector3.zero);
	private bool m_Moving;
	private Vector3 m_MoveTarget;
	private Vector3 m_DragStart;

	public event Action OnZoomCallback;
	public event Action<TapGesture> OnTapCallback;
	public event Action<DragGesture> OnDragCallback;

	/// <summary>
	/// The look point's limits, in world units; an empty rect sets none.
	/// </summary>
	public Rect Boundary { get; set; }

	/// <summary>
	/// While true, the camera does not move to a point of an inactive kingdom.
	/// </summary>
	public bool ActiveKingdomOnly { get; set; }

	public bool EnableDragging { get; set; } = true;

	public float NormalSize
	{
		get { return m_NormalSize; }
	}

	/// <summary>
	/// The zoom: half the height of the map seen. Setting it tells the zoom listeners.
	/// </summary>
	public float Size
	{
		get { return EngineCamera.orthographicSize; }
		set
		{
			EngineCamera.orthographicSize = value;
			if (OnZoomCallback != null)
			{
				OnZoomCallback();
			}
		}
	}

	private Camera EngineCamera
	{
		get
		{
			if (m_Camera == null)
			{
				SetupCamera();
			}
			return m_Camera;
		}
	}

	void Awake()
	{
		if (m_Camera == null)
		{
			SetupCamera();
		}
	}

	/// <summary>
	/// An orthographic camera of the normal size, looking along +z at the map plane from its
	/// distance.
	/// </summary>
	private void SetupCamera()
	{
		m_Camera = GetComponent<Camera>();
		if (m_Camera == null)
		{
			m_Camera = gameObject.AddComponent<Camera>();
		}
		m_Camera.orthographic = true;
		m_Camera.orthographicSize = m_NormalSize;
		transform.rotation = Quaternion.identity;
		Vector3 position = transform.position;
		transform.position = new Vector3(position.x, position.y, -m_Distance);
	}

	public void SetXYPlane(Plane plane)
	{
		m_XYPlane = plane;
	}

	/// <summary>
	/// The map area the camera shows, in world units.
	/// </summary>
	public Rect GetViewport()
	{
		Vector3 bottomLeft = HitPoint(EngineCamera.ViewportPointToRay(new Vector3(0f, 0f, 0f)));
		Vector3 topRight = HitPoint(EngineCamera.ViewportPointToRay(new Vector3(1f, 1f, 0f)));
		Vector3 topLeft = HitPoint(EngineCamera.ViewportPointToRay(new Vector3(0f, 1f, 0f)));
		Vector3 bottomRight = HitPoint(EngineCamera.ViewportPointToRay(new Vector3(1f, 0f, 0f)));
		float xMin = Mathf.Min(Mathf.Min(bottomLeft.x, topRight.x), Mathf.Min(topLeft.x, bottomRight.x));
		float xMax = Mathf.Max(Mathf.Max(bottomLeft.x, topRight.x), Mathf.Max(topLeft.x, bottomRight.x));
		float yMin = Mathf.Min(Mathf.Min(bottomLeft.y, topRight.y), Mathf.Min(topLeft.y, bottomRight.y));
		float yMax = Mathf.Max(Mathf.Max(bottomLeft.y, topRight.y), Mathf.Max(topLeft.y, bottomRight.y));
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}

	/// <summary>
	/// The map point under a screen position; Vector3.zero when the map plane is not hit.
	/// </summary>
	public Vector3 GetWorldHitPoint(Vector2 screenPosition)
	{
		return HitPoint(EngineCamera.ScreenPointToRay(screenPosition));
	}

	/// <summary>
	/// The map point at the centre of the view.
	/// </summary>
	public Vector3 GetLookPosition()
	{
		return HitPoint(EngineCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)));
	}

	public void SetTargetLookLocation(Coordinate location, bool smoothTranslation)
	{
		SetTargetLookPosition(PVPMapData.ConvertTileKXYToWorldPosition(location), smoothTranslation);
	}

	/// <summary>
	/// Moves the view so that the map point is at its centre: at once, or over the next frames.
	/// </summary>
	public void SetTargetLookPosition(Vector3 worldPosition, bool smoothTranslation)
	{
		worldPosition = Clamp(worldPosition);
		if (ActiveKingdomOnly && !IsInActiveKingdom(worldPosition))
		{
			return;
		}
		if (smoothTranslation)
		{
			m_MoveTarget = worldPosition;
			m_Moving = true;
		}
		else
		{
			m_Moving = false;
			LookAtPoint(worldPosition);
		}
	}

	void Update()
	{
		if (!m_Moving)
		{
			return;
		}
		Vector3 look = GetLookPosition();
		Vector3 next = Vector3.Lerp(look, m_MoveTarget, Mathf.Clamp01(m_MoveSpeed * Time.deltaTime));
		if (Vector3.Distance(next, m_MoveTarget) < 0.01f)
		{
			next = m_MoveTarget;
			m_Moving = false;
		}
		LookAtPoint(next);
	}

	/// <summary>
	/// FingerGestures' tap message.
	/// </summary>
	void OnTap(TapGesture gesture)
	{
		if (OnTapCallback != null)
		{
			OnTapCallback(gesture);
		}
	}

	/// <summary>
	/// FingerGestures' drag message: pans the map under the finger while dragging is enabled.
	/// </summary>
	void OnDrag(DragGesture gesture)
	{
		if (EnableDragging)
		{
			Vector3 point = GetWorldHitPoint(gesture.Position);
			if (gesture.Phase == ContinuousGesturePhase.Started)
			{
				m_Moving = false;
				m_DragStart = point;
			}
			else if (gesture.Phase == ContinuousGesturePhase.Updated)
			{
				SetTargetLookPosition(GetLookPosition() + m_DragStart - point, false);
			}
		}
		if (OnDragCallback != null)
		{
			OnDragCallback(gesture);
		}
	}

	private void LookAtPoint(Vector3 worldPosition)
	{
		Vector3 look = GetLookPosition();
		Vector3 offset = worldPosition - look;
		transform.position = transform.position + new Vector3(offset.x, offset.y, 0f);
	}

	private Vector3 HitPoint(Ray ray)
	{
		float distance;
		if (m_XYPlane.Raycast(ray, out distance))
		{
			return ray.GetPoint(distance);
		}
		return Vector3.zero;
	}

	private Vector3 Clamp(Vector3 worldPosition)
	{
		Rect boundary = Boundary;
		if (boundary.width <= 0f || boundary.height <= 0f)
		{
			return worldPosition;
		}
		return new Vector3(Mathf.Clamp(worldPosition.x, boundary.xMin, boundary.xMax), Mathf.Clamp(worldPosition.y, boundary.yMin, boundary.yMax), worldPosition.z);
	}

	private static bool IsInActiveKingdom(Vector3 worldPosition)
	{
		if (GameEngine.Instance == null)
		{
			return true;
		}
		Coordinate kxy = PVPMapData.ConvertWorldPositionToTileKXY(worldPosition);
		return PVPMapData.IsKingdomActive(kxy.K);
	}
}
