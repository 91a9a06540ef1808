using System.Collections.Immutable;
using Selratia.Computation.Matching.Domain.Combinatorics;
using Selratia.Computation.Matching.Domain.Correction;

namespace Selratia.Computation.Matching.Domain;

/// <summary>
/// Kinds of matching run: combinatorial search, correction, or manual.
/// </summary>
public enum MatchingType
{
    Combinatorics,
    Correction,
    Manual,
}
