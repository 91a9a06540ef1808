/*
 * Wraps a read-only collection of standard responses, assigned once and exposed without copying.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class StandardDetailsDpo
{
    public IReadOnlyCollection<IStandardResponseDto> Standards { get; }

    public StandardDetailsDpo(IReadOnlyCollection<IStandardResponseDto> standards)
    {
        Standards = standards;
    }
}
