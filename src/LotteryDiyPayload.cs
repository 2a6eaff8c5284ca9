using System;
using System.Collections;
using UI;

/// <summary>
/// The lucky draw: the round the server last told (LotteryData), and its requests. Every reply
/// carries the round ("lottery"), which replaces LotteryData before the caller is called back.
/// </summary>
public class LotteryDiyPayload
{
	public const string LOAD_ACTION = "LotteryDiy:loadData";
	public const string PLAY_ACTION = "LotteryDiy:play";
	public const string CLAIM_FREE_ACTION = "LotteryDiy:claimFreeReward";

	/// <summary>
	/// The side of the board a card is on.
	/// </summary>
	public enum LotteryArea
	{
		LEFT,
		RIGHT
	}

	static LotteryDiyPayload _instance;

	public static LotteryDiyPayload Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LotteryDiyPayload();
			}
			return _instance;
		}
	}

	public LotteryDiyBaseData LotteryData { get; private set; }

	/// <summary>
	/// How many tokens playing a card costs.
	/// </summary>
	public int NeedPropsCount2Play
	{
		get { return LotteryData == null ? 0 : LotteryData.SpendCountPerPlay; }
	}

	/// <summary>
	/// Drops the instance; the next run starts a new one.
	/// </summary>
	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void RequestServerData(Action<bool, object> callback)
	{
		Send(LOAD_ACTION, new Hashtable(), callback);
	}

	/// <summary>
	/// Loads the round and shows its board.
	/// </summary>
	public void ShowFirstLotteryScene()
	{
		RequestServerData(delegate(bool ret, object data)
		{
			if (ret)
			{
				UIManager.inst.OpenDlg("LotteryDiy/LotteryDiyPlayDlg", null, true, true, true);
			}
		});
	}

	/// <summary>
	/// Plays the card of that index; the reply tells the prize ("item_id", "count") and the bonus
	/// tokens ("bonus").
	/// </summary>
	public void Play(int index, Action<bool, object> callback)
	{
		Hashtable request = new Hashtable();
		request["index"] = index;
		Send(PLAY_ACTION, request, callback);
	}

	public void ClaimFreeReward(Action<bool, object> callback)
	{
		Send(CLAIM_FREE_ACTION, new Hashtable(), callback);
	}

	void Send(string action, Hashtable request, Action<bool, object> callback)
	{
		MessageHub.inst.GetPortByAction(action).SendRequest(request, delegate(bool ret, object data)
		{
			Hashtable reply = data as Hashtable;
			if (ret && reply != null && reply["lottery"] is Hashtable)
			{
				LotteryDiyBaseData lottery = new LotteryDiyBaseData();
				lottery.Decode((Hashtable)reply["lottery"]);
				LotteryData = lottery;
			}
			if (callback != null)
			{
				callback(ret, data);
			}
		}, true);
	}
}
