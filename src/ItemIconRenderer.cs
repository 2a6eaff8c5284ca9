using UnityEngine;

/// <summary>
/// An item's icon in its quality frame; setting ItemId draws the item.
/// </summary>
public class ItemIconRenderer : MonoBehaviour
{
	public UITexture itemTexture;
	public UITexture equipmentItemFrame;

	int _itemId;

	public int ItemId
	{
		get { return _itemId; }
		set
		{
			_itemId = value;
			ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(_itemId);
			if (info != null)
			{
				BuilderFactory.Instance.HandyBuild(itemTexture, info.ImagePath);
				Utils.SetItemBackground(equipmentItemFrame, _itemId);
			}
		}
	}
}
