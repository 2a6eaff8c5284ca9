/// <summary>
/// A sprite widget drawn as a mesh: stretched whole (Simple) or with fixed borders (Sliced).
/// </summary>
public class UISpriteMesh : UIWidget
{
	public enum FillType
	{
		Simple,
		Sliced
	}

	public FillType fillType = FillType.Sliced;
}
