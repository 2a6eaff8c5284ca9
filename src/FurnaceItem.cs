/*
 * Shows one bag item as a selectable tile. SetData looks up the item's static info and draws its
 * icon, quality frame and owned count. A click opens the use/buy popup in use mode, and the
 * popup's callback reports how many units the player chose. That amount is kept in _useCount,
 * toggles the selection marker and is passed to the owner through OnItemSelected. Refresh caps the
 * shown count at that amount, and Clear drops the choice and hides the tile once the bag holds
 * none.
 */
using UnityEngine;
using UI;

public class FurnaceItem : MonoBehaviour
{
    public UITexture background;
    public UITexture icon;
    public UILabel count;
    private int _itemId;
    public GameObject selectedGo;
    /// <summary>
    /// Units chosen in the popup; zero means nothing is chosen, and the full owned count is shown.
    /// </summary>
    private int _useCount;

    public System.Action<int, int> OnItemSelected;

    /// <summary>
    /// Index of the bar tab that was selected when the owning dialog created this tile; otherwise
    /// it keeps -1.
    /// </summary>
    public int containIndex = -1;

    private void SetUI(string iconPath, int itemCount, int quality = 0)
    {
        BuilderFactory.Instance.Build(icon, iconPath, null, true, false, true);
        BuilderFactory.Instance.Build(background, Utils.GetQualityImagePath(quality), null, true, false, true);
        count.text = itemCount.ToString();
    }

    public void SetData(int  itemId)
    {
        _itemId = itemId;
        ItemStaticInfo itemInfo = ConfigManager.inst.DB_Items.GetItem(itemId);
        if (itemInfo != null)
        {
            int item_count = ItemBag.Instance.GetItemCount(_itemId);
            SetUI(itemInfo.ImagePath, item_count, itemInfo.Quality);
        }

    }

    public void Refresh()
    {
        int item_count = ItemBag.Instance.GetItemCount(_itemId);
        // Example: owning 10 with 3 chosen shows 3; with nothing chosen or nothing owned, the
        // owned count is shown as is.
        if (_useCount > 0 && item_count > 0)
        {
            item_count = Mathf.Min(item_count, _useCount);
        }
        count.text = item_count.ToString();
    }

    public bool Clear()
    {
        _useCount = 0;
        int item_count = ItemBag.Instance.GetItemCount(_itemId);
        if (item_count <= 0)
        {
            NGUITools.SetActive(this.gameObject, false);
            // False tells the caller the tile was hidden, so the grid needs repositioning.
            return false;
        }
        else
        {
            count.text = item_count.ToString();
        }
        NGUITools.SetActive(selectedGo, false);
        return true;
    }

    public void OnClickHandler()
    {
        ItemUseOrBuyPopup.Parameter param = new ItemUseOrBuyPopup.Parameter();
        param.item_id = _itemId;
        param.type = ItemUseOrBuyPopup.Parameter.Type.UseItem;
        param.canZero = true;
        param.onSelectItemsCallBack = OnSelectedItem;
        UIManager.inst.OpenPopup("ItemUseOrBuyPopup", param);
    }

    void OnSelectedItem(int itemId, int count)
    {
        // The marker shows only for a positive choice, and the chosen amount, zero included, is
        // forwarded before the label value is replaced.
        NGUITools.SetActive(selectedGo, count > 0);
        _useCount = count;
        if (OnItemSelected != null)
        {
            OnItemSelected.Invoke(itemId, count);   
        }
        if (count == 0)
        {
            // With zero chosen, the label falls back to the owned count.
            count = ItemBag.Instance.GetItemCount(itemId);
        }
        this.count.text = count.ToString();
    }

    public void OnItemPress()
    {
        Utils.DelayShowTip(_itemId, this.transform, 0L, 0L);
    }

    public void OnItemRelease()
    {
        Utils.StopShowItemTip();
    }
}
