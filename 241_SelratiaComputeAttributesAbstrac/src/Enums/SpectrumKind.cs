/*
 * Marks the backing of a spectrum: over white or over black.
 */
namespace Selratia.Compute.Attributes.Abstractions.Enums
{
    public enum SpectrumKind
    {
        SingleOverWhite,

        SingleOverBlack
    }
}
