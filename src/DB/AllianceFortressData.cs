using System.Collections;

namespace DB
{
	/// <summary>
	/// An alliance fortress on the map. Its state is the server's word for it: "building", "unComplete", "complete", "repairing", "broken" or "demolishing". The alliance that built it may differ from the one holding it.
	/// </summary>
	public class AllianceFortressData : AllianceBuildingData
	{
		public string State = string.Empty;

		/// <summary>
		/// The alliance holding it; 0 while nobody holds it.
		/// </summary>
		public long OwnerAllianceID;

		/// <summary>
		/// The alliance that built it.
		/// </summary>
		public long allianceId
		{
			get { return AllianceId; }
		}

		/// <summary>
		/// Built: neither being built nor left unfinished.
		/// </summary>
		public bool IsComplete
		{
			get { return State != "building" && State != "unComplete"; }
		}

		public override void Decode(Hashtable record)
		{
			base.Decode(record);
			DatabaseTools.UpdateData(record, "state", ref State);
			DatabaseTools.UpdateData(record, "owner_alliance_id", ref OwnerAllianceID);
		}
	}
}
