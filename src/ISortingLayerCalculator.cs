/// <summary>
/// Gives the sorting layer that a tile's sprites, banner and constructions draw in.
/// </summary>
public interface ISortingLayerCalculator
{
	int GetSortingLayerID();
}
