// Stand-in for the UnityEngine.Dravitec namespace: the scripts only name it in a using directive. A
// namespace with no type in it would not reach the game's assembly, so it holds one internal marker.
namespace UnityEngine.Dravitec
{
    internal static class NamespaceMarker { }
}
