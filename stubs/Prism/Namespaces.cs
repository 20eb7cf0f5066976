// Stand-in for the Prism namespaces the code only imports (nothing in them is called).
namespace Prism.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Services.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Navigation.Xaml
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Plugin.Popups
{
    internal static class NamespaceMarker
    {
    }
}
