/*
 * Shows one reward icon with an "x" count in the rewards panel. SetData rebuilds the icon and
 * quality frame only when the reward id changes, and hides the object when the count is not
 * positive. A click reports the reward id through OnItemUnSelected so the owner can undo the
 * selections feeding it, and press/release show and hide the item tip.
 */
using UnityEngine;

public class FurnaceReward : MonoBehaviour
{
    public UITexture background;
    public UITexture icon;
    public UILabel itemCount;
    public int rewardItemId;
    /// <summary>
    /// Amount shown for this reward, never below zero after SetData.
    /// </summary>
    public int rewardCount;
    public System.Action<int> OnItemUnSelected;

    public void OnItemPress()
    {
        Utils.DelayShowTip(rewardItemId, background.transform, 0L, 0L);
    }

    public void OnClickHandler()
    {
        if (OnItemUnSelected != null)
        {
            OnItemUnSelected.Invoke(rewardItemId);
        }
    }

    public void OnItemRelease()
    {
        Utils.StopShowItemTip();
    }

    public void Refresh(int count)
    {
        if (count <= 0)
        {
            NGUITools.SetActive(this.gameObject, false);
            rewardCount = 0;
        }
        else
        {
            NGUITools.SetActive(this.gameObject, true);
        }
    }

    public void SetData(int itemId, int count)
    {
        // Skipping the lookup on an unchanged id avoids rebuilding both textures on every count
        // update.
        if (rewardItemId != itemId)
        {
            rewardItemId = itemId;
            ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(itemId);
            if (info != null)
            {
                BuilderFactory.Instance.Build(icon, info.ImagePath, null, true, false, true);
                BuilderFactory.Instance.Build(background, Utils.GetQualityImagePath(info.Quality), null, true, false, true);
            }
        }

        if (count <= 0)
        {
            NGUITools.SetActive(this.gameObject, false);
            rewardCount = 0;
        }
        else
        {
            NGUITools.SetActive(this.gameObject, true);
        }
        // Example: count 5 stores 5 and shows "x5"; count -2 hides the object and stores 0.
        rewardCount = count;
        if (rewardCount < 0)
        {
            rewardCount = 0;
        }
        itemCount.text = "x" + count.ToString();
    }
}
