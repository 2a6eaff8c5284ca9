/// <summary>
/// A kingdom buff row: the benefit the buff raises.
/// </summary>
public class KingdomBuffInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "benefit_id")]
	public int benefitId;
}
