using System.IO;
using UnityEngine;

/// <summary>
/// The asset bundles on the device: a bundle is cached once its file is in the bundle folder of the
/// app's data.
/// </summary>
public class BundleManager
{
	static BundleManager _instance;

	public static BundleManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BundleManager();
			}
			return _instance;
		}
	}

	public string CacheFolder
	{
		get { return Path.Combine(Application.persistentDataPath, "Bundles"); }
	}

	public bool IsBundleCached(string name)
	{
		return File.Exists(Path.Combine(CacheFolder, name));
	}
}
