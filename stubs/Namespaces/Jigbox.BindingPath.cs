// Stand-in for the Jigbox.BindingPath namespace: the scripts only name it in a using directive. A
// namespace with no type in it would not reach the game's assembly, so it holds one internal marker.
namespace Jigbox.BindingPath
{
    internal static class NamespaceMarker { }
}
