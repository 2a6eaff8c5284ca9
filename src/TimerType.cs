/// <summary>
/// What a city timer bar counts down.
/// </summary>
public enum TimerType
{
	TIMER_RESEARCH,
	TIMER_CONSTRUCT,
	TIMER_DESTRUCT,
	TIMER_TRAIN,
	TIMER_TRAP_BUILD,
	TIMER_HEAL,
	TIMER_FORGE,
	TIMER_DK_FORGE
}
