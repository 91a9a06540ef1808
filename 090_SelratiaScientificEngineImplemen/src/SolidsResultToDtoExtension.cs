/*
 * Converts a solids result into its DTO by copying the concentration span with an identity
 * conversion.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class SolidsResultToDtoExtension
{
    public static SolidsResultDto ToDto(this ref SolidsResult blittableValue)
    {
        return new SolidsResultDto
        (
            concentration : blittableValue.concentration.ToDto((ref double x) => x)
        );
    }
}
