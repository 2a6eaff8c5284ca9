using UnityEngine;

/// <summary>
/// A collected reward as it flies to the bag: the item's icon and its count.
/// </summary>
public class ItemRewardInfo : MonoBehaviour
{
	public class Data
	{
		public int count;
		public string icon;
	}

	public UITexture icon;
	public UILabel count;

	public void SetData(Data data)
	{
		BuilderFactory.Instance.HandyBuild(icon, data.icon);
		count.text = "x" + data.count;
	}
}
