using DB;
using UI;

/// <summary>
/// An alliance's information, with the request to join it unless justView is set.
/// </summary>
public class AllianceJoinAndApplyDialog : Dialog
{
	public class Parameter : DialogParameter
	{
		public AllianceData allianceData;
		public bool justView;
	}
}
