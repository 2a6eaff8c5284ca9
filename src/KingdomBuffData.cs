using System.Collections;

/// <summary>
/// A kingdom buff in force: which buff, and how much it adds to its benefit.
/// </summary>
public class KingdomBuffData
{
	public int buffId;
	public float benefitValue;

	public void Decode(Hashtable record)
	{
		DatabaseTools.UpdateData(record, "buff_id", ref buffId);
		DatabaseTools.UpdateData(record, "benefit_value", ref benefitValue);
	}
}
