/*
 * Lazily loads a JSON list of dragon knight asset bundle names on the first request and reuses it
 * afterwards. GetNonCachedBundleNames narrows that list, in its original order, to bundles that
 * BundleManager does not report as cached.
 */
using System.Collections.Generic;
using System.Linq;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class DragonKnightBundleConfiguration{
	private BundleConfiguratue _configuration;
	
	private static DragonKnightBundleConfiguration _instance;
	
	public static DragonKnightBundleConfiguration Instance 
	{ 
		get 
		{ 
			// Created on first access with no locking, so this is meant for single-threaded use.
			if (_instance == null) 
			{ 
				_instance = new DragonKnightBundleConfiguration(); 
			} 
			return _instance;
		} 
	}

	public string[] GetBundleNames() {
		if (_configuration == null) {
			TextAsset asset = AssetManager.Instance.Load("Prefab/DragonKnight/Objects/DragonKnightBundles") as TextAsset;
			// The asset is parsed only once. Later calls return the same array.
			_configuration = JsonReader.Deserialize<BundleConfiguratue>(asset.text);
		}
		return _configuration.Bundles;
	}
	
	public string[] GetNonCachedBundleNames() {
		string[] source = this.GetBundleNames();
		var result = new List<string> ();
		foreach (var item in source) {
			if(!BundleManager.Instance.IsBundleCached(item)){
				result.Add(item);
			}
		}
		return result.ToArray ();
	}

	/// <summary>
	/// Maps the JSON object's Bundles array.
	/// </summary>
	private class BundleConfiguratue{
		public string[] Bundles;
	}
}
