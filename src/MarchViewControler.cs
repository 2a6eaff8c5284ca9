using UnityEngine;

/// <summary>
/// The view of a march on the map.
/// </summary>
public class MarchViewControler : MonoBehaviour
{
}
