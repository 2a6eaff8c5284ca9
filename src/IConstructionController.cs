/// <summary>
/// A part of a tile prefab that shows the tile's data and follows its sorting layer.
/// </summary>
public interface IConstructionController
{
	void UpdateUI(TileData tileData);

	void SetSortingLayerID(int sortingLayerID);
}
