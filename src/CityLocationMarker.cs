using UnityEngine;

/// <summary>
/// The world-map arrow that points from the screen's centre to the player's city while the city is
/// off screen, with the distance in tiles.
/// </summary>
public class CityLocationMarker : MonoBehaviour
{
	public GameObject arrow;
	public UILabel distance;

	/// <summary>
	/// Pixels from the centre within which the city counts as on screen.
	/// </summary>
	public float showDistance = 1000f;

	/// <summary>
	/// Takes the map pixel position at the screen's centre.
	/// </summary>
	public void SetPosition(Vector3 centerPixel)
	{
		DB.CityData city = PlayerData.inst.playerCityData;
		if (city == null)
		{
			arrow.SetActive(false);
			return;
		}
		Vector3 offset = PVPMapData.ConvertTileKXYToPixelPosition(city.cityLocation) - centerPixel;
		offset.z = 0f;
		bool show = offset.magnitude > showDistance;
		arrow.SetActive(show);
		if (show)
		{
			arrow.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg);
			distance.text = Mathf.RoundToInt(offset.magnitude / PVPMapData.PixelsPerTile.x).ToString();
		}
	}
}
