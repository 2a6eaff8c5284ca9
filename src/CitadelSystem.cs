using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The city view. GameEngine preloads it (the city's scene object and its camera) the first time
/// the game enters city mode, then shows it; Init marks the city ready and tells GameEngine so.
/// Leaving city mode hides it. Dispose(true) unloads the city but keeps the system for the next
/// visit (entering the dungeon); Dispose(false) removes the system too (restart). The city's
/// buildings have views that timer bars mount on; the bars start with the first Init and stop
/// when the city is disposed.
/// </summary>
public class CitadelSystem : MonoBehaviour
{
	public const string CityPath = GameEngine.bgPath;

	static CitadelSystem _inst;

	GameObject _city;
	Camera _camera;
	bool _timerBarsStarted;
	Dictionary<long, BuildingController> _buildings = new Dictionary<long, BuildingController>();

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
		if (!_timerBarsStarted)
		{
			TimerBarManager.Instance.Startup();
			_timerBarsStarted = true;
		}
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
		if (_timerBarsStarted)
		{
			TimerBarManager.Instance.Terminate();
			_timerBarsStarted = false;
		}
		_buildings.Clear();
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

	public BuildingController GetUniversity()
	{
		return GetFirstBuilding("university");
	}

	public BuildingController GetForge()
	{
		return GetFirstBuilding("forge");
	}

	public BuildingController GetDKForge()
	{
		return GetFirstBuilding("dk_forge");
	}

	public List<BuildingController> GetHospitals()
	{
		List<BuildingController> list = new List<BuildingController>();
		foreach (DB.CityMapData data in DB.DBManager.inst.DB_CityMap.GetByType("hospital"))
		{
			BuildingController controller = GetBuildController(data.buildingId);
			if (controller != null)
			{
				list.Add(controller);
			}
		}
		return list;
	}

	public BuildingController GetBuildControllerFromBuildingItem(CityManager.BuildingItem item)
	{
		return item == null ? null : GetBuildController(item.mID);
	}

	BuildingController GetFirstBuilding(string type)
	{
		List<DB.CityMapData> list = DB.DBManager.inst.DB_CityMap.GetByType(type);
		return list.Count == 0 ? null : GetBuildController(list[0].buildingId);
	}

	/// <summary>
	/// The view of the city's building of that id, made in the city the first time it is asked
	/// for; null before the city is loaded or when the city has no such building.
	/// </summary>
	BuildingController GetBuildController(long buildingId)
	{
		DB.CityMapData data = DB.DBManager.inst.DB_CityMap.Get(buildingId);
		if (_city == null || data == null)
		{
			return null;
		}
		BuildingController controller;
		if (!_buildings.TryGetValue(buildingId, out controller) || controller == null)
		{
			GameObject go = new GameObject(data.type + "_" + buildingId);
			go.transform.SetParent(_city.transform, false);
			controller = go.AddComponent<BuildingController>();
			_buildings[buildingId] = controller;
		}
		return controller;
	}
}
