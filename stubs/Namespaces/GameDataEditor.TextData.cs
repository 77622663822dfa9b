// Stand-in for the GameDataEditor.TextData namespace: the scripts only name it in a using directive.
// A namespace with no type in it would not reach the game's assembly, so it holds one internal marker.
namespace GameDataEditor.TextData
{
    internal static class NamespaceMarker { }
}
