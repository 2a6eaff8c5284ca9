using UnityEngine;

/// <summary>
/// The outline of a fortress zone on the map: the four corners of the zone's diamond, in map
/// positions, drawn in one colour.
/// </summary>
public class ZoneBorderMesh : MonoBehaviour
{
	public Vector3[] Corners = new Vector3[0];
	public Color Color = Color.white;

	public void BuildMesh(DB.ZoneBorderData data)
	{
		Coordinate c = data.Location;
		Corners = new Vector3[]
		{
			Corner(c.K, c.X, c.Y - data.Range),
			Corner(c.K, c.X + data.Range, c.Y),
			Corner(c.K, c.X, c.Y + data.Range),
			Corner(c.K, c.X - data.Range, c.Y)
		};
	}

	public void SetColor(Color color)
	{
		Color = color;
	}

	static Vector3 Corner(int k, int x, int y)
	{
		return PVPMapData.ConvertTileKXYToPixelPosition(new Coordinate(k, x, y));
	}
}
