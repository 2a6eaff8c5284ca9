/*
 * Shows one finished auction from today's record list: the count, winning price, winner and how
 * long ago it was won, with either an artifact frame and icon or the shared item icon. SetData
 * stores the record and draws it once, and a click opens the record details popup with the same
 * record.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using I2.Loc;
using DB;

public class AuctionRecordItemRenderer : MonoBehaviour
{
    public ItemIconRenderer itemRenderer = null;
    public UILabel itemCount = null;
    public UILabel itemWinTime = null;
    public UILabel itemWinPrice = null;
    public UILabel winnerName = null;

    public UITexture itemArtifactTexture = null;
    public UITexture itemArtifactFrame = null;

    private AuctionRecordItemInfo _itemInfo = null;

    public void SetData(AuctionRecordItemInfo itemInfo)
    {
        _itemInfo = itemInfo;
        UpdateUI();
    }

    public void OnRecordItemClicked()
    {
        UI.UIManager.inst.OpenPopup("Auction/AuctionHallRecordInfoPopup", new AuctionHallRecordInfoPopup.Parameter() { auctionRecordItemInfo = _itemInfo });
    }

    void UpdateUI()
    {
        if (_itemInfo == null)
        {
            return;
        }

        itemCount.text = "x" + _itemInfo.itemCount;
        itemWinPrice.text = _itemInfo.itemWinPrice.ToString();
        winnerName.text = Utils.XLAT("exchange_history_winner") + _itemInfo.winerName;

        // Example: a win 93780 seconds ago is 26 whole hours, giving 1 day and 2 hours, and the
        // 180 leftover seconds give 3 minutes. Days and hours are left out when zero. Minutes
        // appear whenever their computed value is zero or more, so a win within the last minute
        // shows 0 minutes.
        int elapsedTime = NetServerTime.inst.ServerTimestamp - _itemInfo.itemWinTime;
        int elapsedDays = (elapsedTime / 3600) / 24;
        int elapsedHours = (elapsedTime / 3600) % 24;
        int elapsedMins = (elapsedTime % 3600) / 60;
        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("d", (elapsedDays > 0 ? elapsedDays + Utils.XLAT("chat_time_day") : string.Empty));
        para.Add("h", (elapsedHours > 0 ? elapsedHours + Utils.XLAT("chat_time_hour") : string.Empty));
        para.Add("m", (elapsedMins >= 0 ? elapsedMins + Utils.XLAT("chat_time_min") : string.Empty));

        itemWinTime.text = ScriptLocalization.GetWithPara("chat_time_display", para);

        // The artifact branch hides the item renderer's frame and draws its own. The other branch
        // restores that frame and lets the item renderer draw from the item id.
        if (_itemInfo.IsArtifact)
        {
            BuilderFactory.Instance.HandyBuild(itemArtifactFrame, "Texture/Equipment/frame_equipment_5");
            NGUITools.SetActive(itemRenderer.equipmentItemFrame.gameObject, false);
            NGUITools.SetActive(itemArtifactFrame.gameObject, true);

            ArtifactInfo artifactInfo = ConfigManager.inst.DB_Artifact.Get(_itemInfo.itemArtifactId);
            if (artifactInfo != null)
            {
                BuilderFactory.Instance.HandyBuild(itemArtifactTexture, artifactInfo.ImagePath);
            }
        }
        else
        {
            NGUITools.SetActive(itemArtifactFrame.gameObject, false);
            NGUITools.SetActive(itemRenderer.equipmentItemFrame.gameObject, true);
            itemRenderer.ItemId = _itemInfo.itemId;
        }
    }
}
