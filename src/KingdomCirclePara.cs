using System.Collections.Generic;

/// <summary>
/// What the kingdom touch circle shows: what it is opened for, the tile, and its buttons in order.
/// </summary>
public class KingdomCirclePara
{
	public CircleMode mode;
	public TileData tData;
	public List<CityCircleBtnPara> tList = new List<CityCircleBtnPara>();
}
