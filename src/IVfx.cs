using UnityEngine;

/// <summary>
/// A visual effect that VfxManager plays: its object in the scene.
/// </summary>
public interface IVfx
{
	GameObject gameObject { get; }
}
