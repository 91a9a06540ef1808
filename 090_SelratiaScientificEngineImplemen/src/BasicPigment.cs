/*
 * Pairs a pigment configuration with its optical data, field for field like Component.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct BasicPigment
{
    public PigmentConfig config;
    public PigmentOpticalData optical_data;
}
