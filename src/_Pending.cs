using UnityEngine;
public class GameEngine : MonoBehaviour { public static GameEngine Instance; public PlayerData PlayerData; }
public class PrefabManager : MonoBehaviour { public static PrefabManager Instance; public GameObject Spawn(GameObject p, Transform t){return null;} public void Destroy(GameObject g){} }
public class AssetManager { public static AssetManager Instance; public Object Load(string p, System.Type t = null){return null;} public Object HandyLoad(string p, System.Type t = null){return null;} }
