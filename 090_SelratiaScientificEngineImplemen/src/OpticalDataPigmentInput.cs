/*
 * Pigment config with a nuint optical_data value and a uint used flag.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpticalDataPigmentInput
{
    public PigmentConfig config;
    public nuint optical_data;
    public uint used;
}
