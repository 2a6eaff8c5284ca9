using System.Collections;
using DB;
using UI;
using UnityEngine;

/// <summary>
/// The tooltip of an item: the name of the piece of equipment, beside the widget it was asked for.
/// Utils shows it at once or after a hold, and hides it.
/// </summary>
public class ItemTip : MonoBehaviour
{
	static ItemTip _instance;

	public UILabel nameLabel;
	public float holdSeconds = 0.5f;

	Coroutine m_Delay;

	public int ItemId { get; private set; }
	public long InventoryItemId { get; private set; }
	public long Uid { get; private set; }

	/// <summary>
	/// The tip, loaded under the UI root (hidden) on first use.
	/// </summary>
	public static ItemTip Instance
	{
		get
		{
			if (_instance == null)
			{
				UIManager.inst.LoadHUD<ItemTip>("ItemTip").gameObject.SetActive(false);
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Shows the tip of the item (inventoryItemId of the player uid) at the anchor.
	/// </summary>
	public void Show(int itemId, Transform anchor, long inventoryItemId, long uid)
	{
		StopDelay();
		ItemId = itemId;
		InventoryItemId = inventoryItemId;
		Uid = uid;
		InventoryItemData item = DBManager.inst.GetInventory(BagType.Hero).Get(inventoryItemId) ?? DBManager.inst.GetInventory(BagType.DragonKnight).Get(inventoryItemId);
		nameLabel.text = item != null && item.equipment != null ? Utils.XLAT(item.equipment.LocName) : string.Empty;
		if (anchor != null)
		{
			transform.position = anchor.position;
		}
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the tip once the press has been held for holdSeconds, unless Hide comes first.
	/// </summary>
	public void DelayShow(int itemId, Transform anchor, long inventoryItemId, long uid)
	{
		StopDelay();
		m_Delay = UIManager.inst.StartCoroutine(ShowLater(itemId, anchor, inventoryItemId, uid));
	}

	IEnumerator ShowLater(int itemId, Transform anchor, long inventoryItemId, long uid)
	{
		yield return new WaitForSeconds(holdSeconds);
		m_Delay = null;
		Show(itemId, anchor, inventoryItemId, uid);
	}

	public void Hide()
	{
		StopDelay();
		gameObject.SetActive(false);
	}

	void StopDelay()
	{
		if (m_Delay != null)
		{
			UIManager.inst.StopCoroutine(m_Delay);
			m_Delay = null;
		}
	}
}
