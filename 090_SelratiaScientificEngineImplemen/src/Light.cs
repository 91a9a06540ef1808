/*
 * Light setup as two ints, format and observer, plus an Illuminant union.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Light
{
    public int format;
    public int observer;
    public Illuminant illuminant;
}
