/*
 * Lists the five matching modes, from combinatorics to recipe re-matching.
 */
using System.Collections.Immutable;

namespace Selratia.Computation.Matching.Domain;

public enum MatchingType
{
    Combinatorics,
    Correction,
    Manual,
    LocalReMatching,
    RecipeReMatching,
}
