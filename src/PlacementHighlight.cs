using System;
using UnityEngine;

/// <summary>
/// The base of the markers that the world map places in its placement modes (a teleport footprint,
/// a turret, a spell range): a marker on a tile, under the map's transform, that the player drags
/// with a finger and then confirms or cancels through the marker's buttons (Confirm, Cancel).
/// </summary>
public abstract class PlacementHighlight : MonoBehaviour
{
	public Action OnCancel;
	public Action<Coordinate> OnConfirm;

	protected TileCamera m_TileCamera;
	protected WorldCoordinate m_Target;
	private bool m_KeepTargetInCenter;
	private bool m_Dragging;
	private WorldCoordinate m_DragOffset;

	/// <summary>
	/// Whether the marker covers this tile.
	/// </summary>
	public abstract bool IsCollide(WorldCoordinate location);

	public void InitCamera(TileCamera tileCamera)
	{
		m_TileCamera = tileCamera;
	}

	/// <summary>
	/// A drag that starts on the marker moves it; one that starts elsewhere is left to the map.
	/// </summary>
	public void StartDragging(DragGesture gesture)
	{
		WorldCoordinate touched = GetTouchedLocation(gesture);
		m_Dragging = IsCollide(touched);
		m_DragOffset = new WorldCoordinate(touched.X - m_Target.X, touched.Y - m_Target.Y);
	}

	/// <summary>
	/// The marker follows the finger, keeping the tile it was picked up by under it.
	/// </summary>
	public void UpdateDragging(DragGesture gesture)
	{
		if (m_Dragging)
		{
			WorldCoordinate touched = GetTouchedLocation(gesture);
			MoveTo(new WorldCoordinate(touched.X - m_DragOffset.X, touched.Y - m_DragOffset.Y));
		}
	}

	public void StopDragging()
	{
		m_Dragging = false;
	}

	/// <summary>
	/// The confirm button: hands the tile the marker stands on to OnConfirm.
	/// </summary>
	public void Confirm()
	{
		if (OnConfirm != null)
		{
			OnConfirm(PVPMapData.ConvertWorldCoordinateToKXY(m_Target));
		}
	}

	public void Cancel()
	{
		if (OnCancel != null)
		{
			OnCancel();
		}
	}

	/// <summary>
	/// Puts the marker on the target. With keepTargetInCenter the camera follows it when it moves.
	/// </summary>
	protected void Place(WorldCoordinate target, bool keepTargetInCenter)
	{
		m_KeepTargetInCenter = keepTargetInCenter;
		transform.localScale = Vector3.one;
		MoveTo(target);
	}

	protected virtual void MoveTo(WorldCoordinate target)
	{
		m_Target = target;
		transform.localPosition = PVPMapData.ConvertWorldCoordinateToPixelPosition(target);
		if (m_KeepTargetInCenter && m_TileCamera != null)
		{
			m_TileCamera.SetTargetLookLocation(PVPMapData.ConvertWorldCoordinateToKXY(target), true);
		}
	}

	private WorldCoordinate GetTouchedLocation(DragGesture gesture)
	{
		return PVPMapData.ConvertWorldPositionToWorldCoordinate(m_TileCamera.GetWorldHitPoint(gesture.Position));
	}
}
