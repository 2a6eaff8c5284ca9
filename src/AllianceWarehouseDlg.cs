using UI;

/// <summary>
/// Where a member stores resources in the alliance storehouse or takes them back (prefab
/// Alliance/AllianceStorehouse).
/// </summary>
public class AllianceWarehouseDlg : Dialog
{
	public enum Mode
	{
		Takeback,
		Store,
	}

	public class Parameter : DialogParameter
	{
		public Mode mode;
		public int buildingConfigId;
	}
}
