// Stand-in for the MaterialUI plug-in: the game imports its namespace and uses nothing of it. An
// empty namespace does not reach another assembly, so it holds one internal marker.
namespace MaterialUI {
    internal static class Marker {
    }
}
