using UnityEngine;

/// <summary>
/// The monster stand of a monster or boss tile: it shows the model of the monster placed on it.
/// </summary>
public class PVEMonsterTile : MonoBehaviour
{
	public const string MODEL_FOLDER = "Prefab/Monster/";

	private GameObject m_Model;

	/// <summary>
	/// Replaces the shown model by the named one, loaded from Prefab/Monster.
	/// </summary>
	public void CreateModel(string modelName)
	{
		if (m_Model)
		{
			Destroy(m_Model);
			m_Model = null;
		}
		if (string.IsNullOrEmpty(modelName))
		{
			return;
		}
		GameObject prefab = AssetManager.Instance.HandyLoad(MODEL_FOLDER + modelName, typeof(GameObject)) as GameObject;
		if (prefab != null)
		{
			m_Model = Instantiate(prefab, transform);
			m_Model.SetActive(true);
		}
	}
}
