// Stand-in for the RVO2 collision-avoidance library: the game's scripts import RVO but call none of
// its members, so only the namespace is given.
namespace RVO
{
    public static class RVOMarker
    {
    }
}
