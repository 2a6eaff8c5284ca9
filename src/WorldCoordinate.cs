/// <summary>
/// A position on the global tile lattice, or a kingdom's position on the kingdom grid.
/// </summary>
public struct WorldCoordinate
{
	public int X;
	public int Y;

	public WorldCoordinate(int x, int y)
	{
		X = x;
		Y = y;
	}

	public static float DistanceSquared(WorldCoordinate a, WorldCoordinate b)
	{
		float dx = a.X - b.X;
		float dy = a.Y - b.Y;
		return dx * dx + dy * dy;
	}

	public override string ToString()
	{
		return string.Format("({0}, {1})", X, Y);
	}
}
