/// <summary>
/// The tabs of the alliance dialog.
/// </summary>
public enum AllianceDlgType
{
	Info,
	PlayerList
}
