/// <summary>
/// A tile of a kingdom: the kingdom id and the tile's position in it.
/// </summary>
public struct Coordinate
{
	public int K;
	public int X;
	public int Y;

	public Coordinate(int k, int x, int y)
	{
		K = k;
		X = x;
		Y = y;
	}

	public override string ToString()
	{
		return string.Format("K:{0} X:{1} Y:{2}", K, X, Y);
	}
}
