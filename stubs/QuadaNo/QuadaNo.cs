// Stand-in for the outside library of namespace QuadaNo: the game's scripts import it but call none
// of its members, so only the namespace is given.
namespace QuadaNo
{
    public static class QuadaNoMarker
    {
    }
}
