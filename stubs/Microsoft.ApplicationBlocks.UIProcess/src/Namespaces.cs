// Stand-in written for this project for Microsoft's UI Process Application Block: namespaces the
// files import although they use none of their types here. Each holds one internal marker.

namespace Microsoft.ApplicationBlocks.UIProcess.Pipeline.Abstractions
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.ApplicationBlocks.UIProcess.Progress
{
    internal static class NamespaceMarker { }
}
