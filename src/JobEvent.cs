/// <summary>
/// The kind of a timed server job.
/// </summary>
public enum JobEvent
{
	JOB_BUILDING_CONSTRUCTION,
	JOB_BUILDING_DECONSTRUCTION,
	JOB_TRAIN_TROOP,
	JOB_HEALING_TROOPS,
	JOB_RESEARCH,
	JOB_FORGE,
	JOB_DK_FORGE
}
