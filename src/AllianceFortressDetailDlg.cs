using DB;
using UI;

/// <summary>
/// The details of an alliance fortress on the world map.
/// </summary>
public class AllianceFortressDetailDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public Coordinate cor;
		public AllianceFortressData allianceFrotressData;
	}
}
