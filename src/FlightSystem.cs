using UnityEngine;

/// <summary>
/// The world map's layer of flights (its part of the PVPSystem prefab). The map's scripts only
/// hold it; it has nothing to set up.
/// </summary>
public class FlightSystem : MonoBehaviour
{
}
