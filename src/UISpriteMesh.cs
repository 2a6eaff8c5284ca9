/// <summary>
/// A sprite widget drawn as a mesh: the sprite that spriteName names, stretched whole (Simple) or
/// with fixed borders (Sliced).
/// </summary>
public class UISpriteMesh : UIWidget
{
	public enum FillType
	{
		Simple,
		Sliced
	}

	public FillType fillType = FillType.Sliced;

	public string spriteName;
}
