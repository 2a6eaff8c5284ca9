using DB;
using UI;

/// <summary>
/// The injured troops of the members in the alliance hospital.
/// </summary>
public class AllianceHospitalDetailDialog : Dialog
{
	public class Parameter : DialogParameter
	{
		public TileData tileData;
		public AllianceHospitalData hospitalData;
	}
}
