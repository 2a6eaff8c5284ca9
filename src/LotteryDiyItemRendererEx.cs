using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A prize card of the lucky draw: the prize's icon, frame and count, a mark once it is played,
/// and its cost in tokens (red when the player holds too few). A tap tells onLotteryCardTouched,
/// then plays the card if it is not played, the tokens suffice and no bonus animation runs
/// (SpecialShowFinished); the prize and bonus tokens won go to onLotteryCardPicked. A press shows
/// its tip through onItemTipsDisplay.
/// </summary>
public class LotteryDiyItemRendererEx : MonoBehaviour
{
	public UITexture icon;
	public UITexture frame;
	public UILabel countLabel;
	public UILabel propsTipsLabel;
	public GameObject pickedMark;
	public GameObject highlight;

	public bool SpecialShowFinished = true;

	public event Action onLotteryCardTouched;
	public event Action<int, int, int> onLotteryCardPicked;
	public event Action<LotteryDiyBaseData.RewardData, LotteryDiyPayload.LotteryArea, Vector3> onItemTipsDisplay;

	LotteryDiyBaseData.RewardData _reward;
	LotteryDiyPayload.LotteryArea _area;
	int _index;

	public void SetData(LotteryDiyBaseData.RewardData reward, LotteryDiyPayload.LotteryArea area, int index, bool highlighted)
	{
		_reward = reward;
		_area = area;
		_index = index;
		SpecialShowFinished = true;
		ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(reward.itemId);
		if (item != null)
		{
			BuilderFactory.Instance.HandyBuild(icon, item.ImagePath);
			BuilderFactory.Instance.HandyBuild(frame, Utils.GetQualityImagePath(item.Quality));
		}
		countLabel.text = "x" + reward.count;
		NGUITools.SetActive(pickedMark, reward.picked);
		NGUITools.SetActive(highlight, highlighted);
		UpdatePropsTips(LotteryDiyPayload.Instance.NeedPropsCount2Play);
	}

	public void UpdatePropsTips(int need)
	{
		propsTipsLabel.text = need.ToString();
		propsTipsLabel.color = LotteryDiyPayload.Instance.LotteryData.SpendItemCount >= need ? Color.white : Color.red;
		NGUITools.SetActive(propsTipsLabel.gameObject, !_reward.picked);
	}

	void OnClick()
	{
		if (onLotteryCardTouched != null)
		{
			onLotteryCardTouched();
		}
		LotteryDiyPayload payload = LotteryDiyPayload.Instance;
		if (!SpecialShowFinished || _reward.picked || payload.LotteryData.SpendItemCount < payload.NeedPropsCount2Play)
		{
			return;
		}
		payload.Play(_index, OnPlayed);
	}

	void OnPlayed(bool ret, object data)
	{
		LotteryDiyBaseData.RewardData reward;
		if (!ret || this == null || !LotteryDiyPayload.Instance.LotteryData.LotteryPrevItemDict.TryGetValue(_index, out reward))
		{
			return;
		}
		_reward = reward;
		NGUITools.SetActive(pickedMark, reward.picked);
		NGUITools.SetActive(propsTipsLabel.gameObject, !reward.picked);
		Hashtable prize = (Hashtable)data;
		int count = 0;
		int bonus = 0;
		DatabaseTools.UpdateData(prize, "count", ref count);
		DatabaseTools.UpdateData(prize, "bonus", ref bonus);
		if (onLotteryCardPicked != null)
		{
			onLotteryCardPicked(LotteryDiyBaseData.InternalId(prize["item_id"]), count, bonus);
		}
	}

	void OnPress(bool pressed)
	{
		if (pressed && onItemTipsDisplay != null)
		{
			onItemTipsDisplay(_reward, _area, transform.localPosition);
		}
	}
}
