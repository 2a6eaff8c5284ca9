using UnityEngine;

namespace UI.DragonKnight
{
	/// <summary>
	/// The 3D knight shown in a popup: the model of the knight's gender under this object.
	/// </summary>
	public class DragonKnightPreview : MonoBehaviour
	{
		private GameObject m_Model;

		public void InitializeCharacter(DragonKnightGender gender)
		{
			if (m_Model != null)
			{
				Destroy(m_Model);
			}
			string model = gender == DragonKnightGender.Male ? "male" : "female";
			m_Model = (GameObject)Instantiate(AssetManager.Instance.HandyLoad(DragonKnightUtils.NPC_PATH + model), transform);
		}
	}
}
