/*
 * Carries no data; its single reserved byte is its whole layout.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct AnyContrast
{
    public byte _reserved;
}
