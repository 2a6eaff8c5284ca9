/// <summary>
/// One effect of a small round on a fighter: its kind and the change of the fighter's health
/// (negative for damage).
/// </summary>
public class RoundResult
{
	public enum ResultType
	{
		NormalDamage,
		Rebound,
		SpellDamage,
		Enhance
	}

	public RoundPlayer Target;
	public ResultType Type;
	public int Value;
}
