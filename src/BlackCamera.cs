using UnityEngine;

/// <summary>
/// The black cover camera of the boot scene: GameEngine hides it once it is awake and shows it
/// again while a restart loads the boot scene.
/// </summary>
public class BlackCamera : MonoBehaviour
{
	static BlackCamera _instance;

	/// <summary>
	/// The boot scene's cover, or null when the scene has none.
	/// </summary>
	public static BlackCamera Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
