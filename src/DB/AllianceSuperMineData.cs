using System.Collections;

namespace DB
{
	/// <summary>
	/// An alliance super mine on the map: built, being built, or frozen (its defence too low to be
	/// used).
	/// </summary>
	public class AllianceSuperMineData : AllianceBuildingData
	{
		public enum State
		{
			BUILDING = 0,
			COMPLETE = 1,
			FREEZE = 2
		}

		public State CurrentState;

		/// <summary>
		/// The player's troop gathering at the mine; 0 for none.
		/// </summary>
		public long CurrentTroopId
		{
			get { return MyTroopId; }
		}

		/// <summary>
		/// The building type of its config (an AllianceBuildingType number: farm, sawmill, ...).
		/// </summary>
		public int BuildingType
		{
			get
			{
				AllianceBuildingStaticInfo info = ConfigManager.inst.DB_AllianceBuildings.Get(ConfigId);
				return info == null ? 0 : info.type;
			}
		}

		public override void Decode(Hashtable record)
		{
			base.Decode(record);
			int state = (int)CurrentState;
			DatabaseTools.UpdateData(record, "state", ref state);
			CurrentState = (State)state;
		}
	}
}
