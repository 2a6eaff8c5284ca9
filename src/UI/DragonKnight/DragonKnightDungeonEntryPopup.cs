using System.Collections;
using UnityEngine;

namespace UI.DragonKnight
{
	/// <summary>
	/// The popup at the dungeon's entry, with the dungeon's ranking: a row a ranked player (rank,
	/// name and floor reached), the player's rank and the time left until the ranking ends. Enter
	/// takes the knight into the dungeon.
	/// </summary>
	public class DragonKnightDungeonEntryPopup : Popup
	{
		public class Parameter : PopupParameter
		{
			public ArrayList dungeonRankList;
			public long myRank;
			public int rankEndTime;
		}

		public UIGrid m_RankGrid;
		public UILabel m_RankItem;
		public UILabel m_MyRank;
		public UILabel m_RankEndTime;

		public override void OnOpen(UIControler.UIParameter orgParam)
		{
			base.OnOpen(orgParam);
			Parameter param = (Parameter)orgParam;
			for (int i = 0; param.dungeonRankList != null && i < param.dungeonRankList.Count; i++)
			{
				Hashtable rank = (Hashtable)param.dungeonRankList[i];
				UILabel row = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem.gameObject).GetComponent<UILabel>();
				row.gameObject.SetActive(true);
				row.text = string.Format("{0}. {1}  {2}", i + 1, rank["name"], rank["current_level"]);
			}
			m_RankGrid.Reposition();
			m_MyRank.text = param.myRank > 0 ? param.myRank.ToString() : "-";
			m_RankEndTime.text = Utils.FormatTime(param.rankEndTime - NetServerTime.inst.ServerTimestamp, true, true);
		}

		public void OnEnterPressed()
		{
			CloseAndRun(() => GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.DragonKnight);
		}
	}
}
