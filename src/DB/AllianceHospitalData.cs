using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// An alliance hospital on the map, built or being built, with the injured troops it holds by
	/// owner.
	/// </summary>
	public class AllianceHospitalData : AllianceBuildingData
	{
		public enum State
		{
			BUILDING = 0,
			COMPLETE = 1
		}

		public State CurrentState;

		/// <summary>
		/// The injured troops held: owner uid to count.
		/// </summary>
		public Dictionary<long, long> InjuredTroops = new Dictionary<long, long>();

		public long AllianceID
		{
			get { return AllianceId; }
		}

		public long BuildingID
		{
			get { return Id; }
		}

		public override void Decode(Hashtable record)
		{
			base.Decode(record);
			int state = (int)CurrentState;
			DatabaseTools.UpdateData(record, "state", ref state);
			CurrentState = (State)state;
			WonderData.DecodeTroops(record["injured_troops"] as Hashtable, InjuredTroops);
		}
	}
}
