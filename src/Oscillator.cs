using System;
using UnityEngine;

/// <summary>
/// The game's clock tick: updateEvent every frame with the frame's time, secondEvent once a
/// second with the server timestamp.
/// </summary>
public class Oscillator : MonoBehaviour
{
	static Oscillator _instance;

	public event Action<double> updateEvent;
	public event Action<int> secondEvent;

	float _secondTimer;

	public static Oscillator Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("Oscillator");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Oscillator>();
			}
			return _instance;
		}
	}

	public static bool IsAvailable
	{
		get { return _instance != null; }
	}

	void Update()
	{
		if (updateEvent != null)
		{
			updateEvent(Time.deltaTime);
		}
		_secondTimer += Time.deltaTime;
		while (_secondTimer >= 1f)
		{
			_secondTimer -= 1f;
			if (secondEvent != null)
			{
				secondEvent(NetServerTime.inst.ServerTimestamp);
			}
		}
	}

	public void Dispose()
	{
		updateEvent = null;
		secondEvent = null;
		_instance = null;
		Destroy(gameObject);
	}
}
