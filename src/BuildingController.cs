using UnityEngine;

/// <summary>
/// The view of a building of the city; timer bars mount on it.
/// </summary>
public class BuildingController : MonoBehaviour
{
}
