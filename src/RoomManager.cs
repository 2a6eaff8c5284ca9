using System.Collections.Generic;
using DB;
using KingdomUtils;
using UI;

/// <summary>
/// Knows the room of the dungeon the knight is in; null outside the rooms.
/// </summary>
public class RoomManager
{
	public Room CurrentRoom;

	/// <summary>
	/// The knight enters the run's room: the battle against its monsters (or boss) starts; against a
	/// rival player the battle is set up (the rival's skills in slot order) and the duel's splash
	/// shows both players before it starts.
	/// </summary>
	public void EnterCurrentRoom()
	{
		CurrentRoom = DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData().Room;
		if (CurrentRoom.ContainsPlayer())
		{
			long rival = CurrentRoom.RivalUid;
			DragonKnightDungeonData rivalRun = DBManager.inst.DB_DragonKnightDungeon.Get(rival);
			List<int> skills = rivalRun == null ? new List<int>() : new List<int>(new SortedDictionary<int, int>(rivalRun.AssignedSkill.talentSkills).Values);
			BattleManager.Instance.Setup(new RoundPlayerCreater().CreateData(new List<long> { rival }, new List<List<int>> { skills }));
			UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPSplashPopup", new DragonKnightPVPSplashPopup.Parameter
			{
				target = DBManager.inst.DB_User.Get(rival),
				targetDK = DBManager.inst.DB_DragonKnight.GetDragonKnightData(rival)
			});
		}
		else if (CurrentRoom.MonsterGroupId > 0)
		{
			BattleManager.Instance.Setup(new RoundPlayerCreater().CreateData(CurrentRoom.MonsterGroupId));
			BattleManager.Instance.Start();
		}
	}
}
