using System.Collections;
using System.Text;
using UI;

/// <summary>
/// The ranking of a timed event, of the round running or overall, as the server tells it: one
/// line "rank. name points" a player.
/// </summary>
public class TimeLimitActivityRankPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public bool isStepRank;
		public RoundActivityData data;
	}

	public UILabel title;
	public UILabel list;

	public override void OnShow(UIControler.UIParameter orgParam)
	{
		base.OnShow(orgParam);
		Parameter param = orgParam as Parameter;
		title.text = Utils.XLAT(param.isStepRank ? "event_stage_rankings_name" : "event_overall_ranking_name");
		list.text = string.Empty;
		// Round 0 asks for the overall ranking.
		RequestManager.inst.SendRequest("Activity:loadRank", Utils.Hash(
			"activity_id", param.data.activityId,
			"round", param.isStepRank ? param.data.CurrentRound.index : 0), OnRanks, true);
	}

	void OnRanks(bool ret, object data)
	{
		ArrayList ranks = data as ArrayList;
		if (!ret || ranks == null || this == null)
		{
			return;
		}
		StringBuilder text = new StringBuilder();
		foreach (Hashtable rank in ranks)
		{
			text.Append(rank["rank"]).Append(". ").Append(rank["name"]).Append(' ').Append(rank["score"]).Append('\n');
		}
		list.text = text.ToString().TrimEnd('\n');
	}

	public void OnCloseHandler()
	{
		UIManager.inst.ClosePopup(ID, null);
	}
}
