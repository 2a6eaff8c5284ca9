using UnityEngine;

/// <summary>
/// Starts and stops the particle effects of the casino games: an effect plays while its object
/// is active.
/// </summary>
public class CasinoFunHelper
{
	static CasinoFunHelper _instance;

	public static CasinoFunHelper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CasinoFunHelper();
			}
			return _instance;
		}
	}

	public void PlayParticles(GameObject effect)
	{
		NGUITools.SetActive(effect, true);
	}

	public void StopParticles(GameObject effect)
	{
		NGUITools.SetActive(effect, false);
	}
}
