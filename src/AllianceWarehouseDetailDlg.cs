using UI;

/// <summary>
/// What the members hold in the alliance storehouse.
/// </summary>
public class AllianceWarehouseDetailDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public int warehouesConfigId;
	}
}
