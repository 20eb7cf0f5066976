// Stand-in for FFImageLoading's core namespaces, which the app only imports (using FFImageLoading; using FFImageLoading.Cache).
namespace FFImageLoading
{
    internal static class NamespaceAnchor { }
}

namespace FFImageLoading.Cache
{
    internal static class NamespaceAnchor { }
}
