using System;
using UI;

/// <summary>
/// The free reward of the lucky draw: its item and count, and the claim button (enabled while it
/// can be claimed). A claim the server grants closes the popup and runs freeClaimedHandler.
/// </summary>
public class LotteryDiyFreeRewardPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public Action freeClaimedHandler;
	}

	public UITexture icon;
	public UILabel nameLabel;
	public UILabel countLabel;
	public UIButton claimButton;
	public UIButton closeButton;

	Parameter m_Param;

	public override void OnCreate(UIParameter param = null)
	{
		base.OnCreate(param);
		claimButton.onClick.Add(new EventDelegate(OnClaim));
		closeButton.onClick.Add(new EventDelegate(() => UIManager.inst.ClosePopup(ID, null)));
	}

	public override void OnShow(UIParameter param = null)
	{
		base.OnShow(param);
		m_Param = param as Parameter ?? new Parameter();
		LotteryDiyBaseData data = LotteryDiyPayload.Instance.LotteryData;
		ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(data.FreeRewardItem);
		if (item != null)
		{
			BuilderFactory.Instance.HandyBuild(icon, item.ImagePath);
			nameLabel.text = item.LocName;
		}
		countLabel.text = "x" + data.FreeRewardCount;
		claimButton.isEnabled = data.HasFreeReward;
	}

	void OnClaim()
	{
		LotteryDiyPayload.Instance.ClaimFreeReward(delegate(bool ret, object data)
		{
			if (!ret)
			{
				return;
			}
			CloseAndRun(m_Param.freeClaimedHandler);
		});
	}
}
