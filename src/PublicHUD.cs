using UnityEngine;

/// <summary>
/// The HUD over the city and the world map (UIManager.inst.publicHUD). Its kingdom part, shown on
/// the world map, holds the coordinate of the map's centre, the loading spin and the marker that
/// points to the player's city, and the button that opens the mini map; it steps aside while a
/// spell target is being chosen.
/// </summary>
public class PublicHUD : MonoBehaviour
{
	public GameObject kingdomPart;
	public UILabel kingdomCoordinate;
	public GameObject KingdomSpin;
	public CityLocationMarker CityLocationMarker;
	public UIButton miniMapButton;

	GAME_LOCATION m_Location;
	bool m_SelectingTarget;

	void Awake()
	{
		KingdomSpin.SetActive(false);
		kingdomPart.SetActive(false);
		miniMapButton.onClick.Add(new EventDelegate(OpenMiniMap));
	}

	/// <summary>
	/// Leaves the world map for the mini map, opened on the map's current tile.
	/// </summary>
	void OpenMiniMap()
	{
		PVPSystem.inst.Hide();
		MiniMapSystem.Init();
		MiniMapSystem.Instance.Open();
	}

	public GAME_LOCATION Location
	{
		get { return m_Location; }
	}

	public void SwitchToPart(GAME_LOCATION location)
	{
		m_Location = location;
		UpdateParts();
	}

	/// <summary>
	/// The map's centre moved to another tile.
	/// </summary>
	public void UpdateKingdomCoordinate(Coordinate current, Coordinate previous)
	{
		kingdomCoordinate.text = string.Format("K:{0} X:{1} Y:{2}", current.K, current.X, current.Y);
	}

	public void EnterSelectTargetMode()
	{
		m_SelectingTarget = true;
		UpdateParts();
	}

	public void ExitSelectTargetMode()
	{
		m_SelectingTarget = false;
		UpdateParts();
	}

	void UpdateParts()
	{
		kingdomPart.SetActive(m_Location == GAME_LOCATION.KINGDOM && !m_SelectingTarget);
	}
}
