// Stand-in for the DOTween kit (namespace DG.Tweening): imported by the game's scripts, no member used yet.
namespace DG.Tweening
{
    internal static class Placeholder { }
}
