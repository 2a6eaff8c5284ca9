using System.Collections;

namespace DB
{
	/// <summary>
	/// The alliance portal on the map (where the alliance boss is fought), built or being built,
	/// with the energy donated towards summoning the boss.
	/// </summary>
	public class AlliancePortalData : AllianceBuildingData
	{
		public enum State
		{
			BUILDING = 0,
			COMPLETE = 1
		}

		/// <summary>
		/// Where the boss summoning stands: energy still being donated, enough energy to activate
		/// the boss, or the boss activated and open to rallies.
		/// </summary>
		public enum BossSummonState
		{
			DONATING,
			CAN_ACTIVATE,
			ACTIVATED_TO_RALLY
		}

		public State CurrentState;
		public long CurrentEnergy;

		public override void Decode(Hashtable record)
		{
			base.Decode(record);
			int state = (int)CurrentState;
			DatabaseTools.UpdateData(record, "state", ref state);
			CurrentState = (State)state;
			DatabaseTools.UpdateData(record, "energy", ref CurrentEnergy);
		}
	}
}
