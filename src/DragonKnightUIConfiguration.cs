/*
 * Loads a JSON object of named float settings for the dragon knight UI on first use and returns
 * the same dictionary on every later call, through a lazily created singleton.
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class DragonKnightUIConfiguration  {
	private Dictionary<string,float> _configuration;
	
	private static DragonKnightUIConfiguration _instance;
	
	public static DragonKnightUIConfiguration Instance { get { if (_instance == null) { _instance = new DragonKnightUIConfiguration(); } return _instance;} }
	
	public Dictionary<string,float> GetConfiguration() {
		if (_configuration == null) {
			TextAsset asset = AssetManager.Instance.Load("Prefab/DragonKnight/Objects/DragonKnightUI") as TextAsset;
			_configuration = JsonReader.Deserialize<Dictionary<string, float>>(asset.text);
		}
		return _configuration;
	}
}
