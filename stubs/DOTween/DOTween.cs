// Stand-in for the DOTween tweening library: the game's scripts import DG.Tweening but call none of
// its members, so only the namespace is given.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
