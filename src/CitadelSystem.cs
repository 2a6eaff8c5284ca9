using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The city view. GameEngine preloads it (the city's scene object and its camera) the first time
/// the game enters city mode, then shows it; Init marks the city ready and tells GameEngine so.
/// Leaving city mode hides it. Dispose(true) unloads the city but keeps the system for the next
/// visit (entering the dungeon); Dispose(false) removes the system too (restart).
/// </summary>
public class CitadelSystem : MonoBehaviour
{
	public const string CityPath = GameEngine.bgPath;

	static CitadelSystem _inst;

	GameObject _city;
	Camera _camera;

	public static CitadelSystem inst
	{
		get
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("CitadelSystem");
				_inst = go.AddComponent<CitadelSystem>();
			}
			return _inst;
		}
	}

	public bool IsPreloadFinished { get; private set; }

	/// <summary>
	/// True while the city is on screen.
	/// </summary>
	public bool IsShowing { get; private set; }

	/// <summary>
	/// True from Init until the city is hidden.
	/// </summary>
	public bool IsReady { get; private set; }

	/// <summary>
	/// The city's scene object, or null before the preload.
	/// </summary>
	public GameObject City
	{
		get { return _city; }
	}

	public Camera CityCamera
	{
		get { return _camera; }
	}

	/// <summary>
	/// Loads the city's scene object, hidden, over a frame; then calls onFinished.
	/// </summary>
	public IEnumerator PreloadCity(Action onFinished)
	{
		if (!IsPreloadFinished)
		{
			yield return null;
			GameObject prefab = Resources.Load<GameObject>(CityPath);
			_city = Instantiate(prefab, transform);
			_city.name = "City";
			_city.SetActive(false);
			IsPreloadFinished = true;
		}
		if (onFinished != null)
		{
			onFinished();
		}
	}

	/// <summary>
	/// Makes the city's camera, hidden until the city shows.
	/// </summary>
	public void InitCamera()
	{
		if (_camera == null)
		{
			GameObject go = new GameObject("CityCamera");
			go.transform.parent = transform;
			_camera = go.AddComponent<Camera>();
		}
		_camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		_camera.gameObject.SetActive(IsShowing);
	}

	/// <summary>
	/// Shows the city (preloading it first if need be); onShown is called a frame later, once it
	/// is on screen.
	/// </summary>
	public IEnumerator Show(Action onShown)
	{
		if (!IsPreloadFinished)
		{
			yield return PreloadCity(null);
		}
		if (_camera == null)
		{
			InitCamera();
		}
		_city.SetActive(true);
		_camera.gameObject.SetActive(true);
		yield return null;
		IsShowing = true;
		if (onShown != null)
		{
			onShown();
		}
	}

	/// <summary>
	/// The city is on screen: it is ready, and GameEngine says the game mode is.
	/// </summary>
	public void Init()
	{
		IsReady = true;
		Debug.Log("City ready");
		if (GameEngine.IsAvailable)
		{
			GameEngine.Instance.GameModeReady();
		}
	}

	public void Hide()
	{
		if (_city != null)
		{
			_city.SetActive(false);
		}
		if (_camera != null)
		{
			_camera.gameObject.SetActive(false);
		}
		IsShowing = false;
		IsReady = false;
	}

	public void Dispose(bool keepSystem)
	{
		Hide();
		if (_city != null)
		{
			Destroy(_city);
			_city = null;
		}
		if (_camera != null)
		{
			Destroy(_camera.gameObject);
			_camera = null;
		}
		IsPreloadFinished = false;
		if (!keepSystem)
		{
			if (_inst == this)
			{
				_inst = null;
			}
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (_inst == this)
		{
			_inst = null;
		}
	}
}
