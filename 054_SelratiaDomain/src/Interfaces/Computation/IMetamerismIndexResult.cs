/*
 * Exposes three read-only pairs, each pairing an illuminant with a metamerism index value.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IMetamerismIndexResult
{
    StdIlluminant Illuminant1 { get; }
    double MetamerismIndex1 { get; }

    StdIlluminant Illuminant2 { get; }
    double MetamerismIndex2 { get; }

    StdIlluminant Illuminant3 { get; }
    double MetamerismIndex3 { get; }
}
