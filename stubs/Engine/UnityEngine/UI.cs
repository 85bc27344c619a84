// Stand-in for Unity's uGUI (UnityEngine.UI): only the namespace, which the game's scripts import; NGUI draws this game's interface
namespace UnityEngine.UI
{
    internal static class Placeholder { }
}
