/*
 * Short-backed measurement kind with explicit values 0 to 2.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum MeasurementType : short
{
    TRANSMISSION = 0,
    REMISSION_OVER_WHITE = 1,
    REMISSION_OVER_WHITE_AND_BLACK = 2,
}
