/*
 * Substrate id together with its InkSubstrateType.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkSubstrateConfig
{
    public nuint id;
    public InkSubstrateType type;
}
