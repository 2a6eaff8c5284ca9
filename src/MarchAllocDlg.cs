using UI;

/// <summary>
/// The dialog that sends a march: the troops for a target location and what the march does there.
/// </summary>
public class MarchAllocDlg : Dialog
{
	/// <summary>
	/// What the march does at its target.
	/// </summary>
	public enum MarchType
	{
		cityAttack,
		encampAttack,
		digAttack,
		gatherAttack,
		fortressAttack,
		templeAttack,
		wonderAttack,
		gather,
		dig,
		encamp,
		monsterAttack,
		miniWonderAttack,
		startRally,
		startRabRally,
		reinforce,
		fortressReinforce,
		allianceCityBuild,
		superMineReinforce,
		superMineBuildReinforce,
		alliancePortalReinforce,
		alliancePortalBuildReinforce,
		allianceHospitalReinforce,
		allianceHospitalBuildReinforce,
		templeReinforce,
		wonderReinforce,
		wonderOccupy
	}

	public class Parameter : DialogParameter
	{
		public Coordinate location;
		public MarchType marchType;

		/// <summary>
		/// How many troops the target still takes; -1 for no limit (or not known).
		/// </summary>
		public int desTroopCount = -1;

		/// <summary>
		/// The energy the march costs (the alliance boss rally); 0 for none.
		/// </summary>
		public int energyCost;
	}

	/// <summary>
	/// The march being set up: its target and type.
	/// </summary>
	public Parameter param;

	public override void OnOpen(UIParameter param = null)
	{
		base.OnOpen(param);
		this.param = param as Parameter;
	}
}
