/*
 * Maps the interop PredictionModel onto the abstractions enum.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PredictionModelToDtoExtension
{
    public static Selratia.ScientificEngine.Abstractions.PredictionModel ToDto(this ref PredictionModel blittableValue)
    {
        // A plain numeric cast, so both enums must keep identical values; a value that is not
        // defined passes through unchecked.
        return (Selratia.ScientificEngine.Abstractions.PredictionModel)blittableValue;
    }
}
