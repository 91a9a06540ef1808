/*
 * Pigment configuration plus optical data, laid out like BasicPigment.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Component
{
    public PigmentConfig config;
    public PigmentOpticalData optical_data;
}
