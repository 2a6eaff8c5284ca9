using UnityEngine;

/// <summary>
/// A sprite of an atlas drawn as a mesh in the map's world (outside the UI): it shows the sprite
/// that spriteName names.
/// </summary>
public class UISpriteMesh : MonoBehaviour
{
	public string spriteName;
}
