/// <summary>
/// The animation events of a fighter's clip that skill scripts hang actions on (a stage's "Event").
/// </summary>
public enum GuardEventType
{
	Unknown,
	Start,
	Hit,
	End
}
