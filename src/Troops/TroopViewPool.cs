using UnityEngine;

namespace Troops
{
	/// <summary>
	/// Holds the views of the marching troops of the world map, under one root made by
	/// CreateTroopViews.
	/// </summary>
	public class TroopViewPool
	{
		public const string ROOT_NAME = "TroopViews";

		public Transform Root { get; private set; }

		/// <summary>
		/// Makes the root of the troop views under the parent, once.
		/// </summary>
		public void CreateTroopViews(Transform parent)
		{
			if (Root)
			{
				return;
			}
			GameObject root = new GameObject(ROOT_NAME);
			root.transform.SetParent(parent, false);
			Root = root.transform;
		}
	}
}
