// Stand-in for the EZBackground library's namespace: the scripts only name it in a using directive. A
// namespace with no type in it would not reach the game's assembly, so it holds one internal marker.
namespace EZBackground
{
    internal static class NamespaceMarker { }
}
