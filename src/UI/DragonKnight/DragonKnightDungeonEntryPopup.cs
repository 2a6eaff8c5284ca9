using System.Collections;

namespace UI.DragonKnight
{
	/// <summary>
	/// The popup at the dungeon's entry, with the dungeon's ranking.
	/// </summary>
	public class DragonKnightDungeonEntryPopup : Popup
	{
		public class Parameter : PopupParameter
		{
			public ArrayList dungeonRankList;
			public long myRank;
			public int rankEndTime;
		}
	}
}
