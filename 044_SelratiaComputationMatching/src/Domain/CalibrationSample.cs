/*
 * Describes a calibration sample as remission spectra measured over white and over black, its
 * substrate and film settings, and the ingredient concentrations it contains. It also provides a
 * comparer that orders samples by those ingredients. The comparer walks both ingredient lists pair
 * by pair and looks up each ingredient's position in an injected Oid-to-index map. It decides on
 * the first pair that differs, and falls back to ingredient count when one list is a prefix of the
 * other.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Computation.Matching.Domain;

public class CalibrationSample
{
    public required Guid Oid { get; init; }
    public required string? Name { get; init; }
    public required double[] RemissionOverWhite { get; init; }
    public required double[] RemissionOverBlack { get; init; }
    public required BandpassCorrectedState BandpassCorrected { get; init; }
    public required int NumberOfMeasurements { get; init; }
    public required Guid SubstrateOid { get; init; }
    public required double Topcoat { get; init; }
    public required double Thickness { get; init; }

    /// <summary>
    /// Not required, so it stays 0 when an initializer leaves it out.
    /// </summary>
    public double TargetTiter { get; init; }

    public required List<IngredientConcentration> IngredientConcentrations { get; init; }

    public class IngredientConcentration
    {
        public Guid IngredientOid { get; init; }
        public double Concentration { get; init; }
    }

    public class Comparator : IComparer<CalibrationSample>
    {
        public Comparator(Dictionary<Guid, int> ingredientOidToIngredientIndexMap)
        {
            this.IngredientOidToIngredientIndexMap = ingredientOidToIngredientIndexMap;
        }

        public Dictionary<Guid, int> IngredientOidToIngredientIndexMap { get; }

        /// <summary>
        /// Zip stops at the shorter list, so a sample whose ingredients match the start of
        /// another's reaches the final count tie-break, where more ingredients sort first. For
        /// example, [A] against [A, B] with equal A concentrations returns 1.
        /// </summary>
        public int Compare(CalibrationSample? a, CalibrationSample? b)
        {
            Dictionary<Guid, int> oidToIndex = this.IngredientOidToIngredientIndexMap;
            // first tie-break: Ingredient index (ascending)
            foreach ((CalibrationSample.IngredientConcentration a1, CalibrationSample.IngredientConcentration b1) in
                     a.IngredientConcentrations.Zip(b.IngredientConcentrations))
            {
                // Every ingredient Oid in either sample must be in the map, or the dictionary
                // indexer throws KeyNotFoundException.
                int i1 = oidToIndex[a1.IngredientOid];
                int i2 = oidToIndex[b1.IngredientOid];
                // A lower mapped index sorts first, so ordering follows the map's ingredient
                // order.
                if (i1 < i2)
                {
                    return -1;
                }
                else if (i1 > i2)
                {
                    return 1;
                }
                else
                {
                    // same ingredient

                    // second tie-break: Ingredient concentration (descending)
                    if (Math.Abs(a1.Concentration - b1.Concentration) > double.Epsilon)
                    {
                        // Higher concentration sorts first. For 0.3 against 0.1, CompareTo gives
                        // 1, which is negated to -1, so a precedes b. Differences no larger than
                        // double.Epsilon count as equal and move on to the next pair.
                        return -a1.Concentration.CompareTo(b1.Concentration);
                    }
                }
            }

            // third tie-break: Number of ingredients (descending)
            return -a.IngredientConcentrations.Count.CompareTo(b.IngredientConcentrations.Count);
        }
    }
}
