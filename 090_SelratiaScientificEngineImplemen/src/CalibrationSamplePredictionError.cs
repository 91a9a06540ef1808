/*
 * Pairs a sample guid with an error message, both held as nuint values.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CalibrationSamplePredictionError
{
    public nuint guid;
    public nuint error_message;
}
