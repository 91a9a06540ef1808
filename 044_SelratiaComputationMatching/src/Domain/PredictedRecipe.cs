/*
 * Holds a predicted recipe: optional contrast and spectrum fits plus each ingredient's
 * concentration and amount, keyed by Oid.
 */
namespace Selratia.Computation.Matching.Domain;

public class PredictedRecipe
{
    public required double? ContrastFit { get; init; }

    public required double[]? ColorSpectrumFit { get; init; }

    public required double[]? ContrastSpectrumFit { get; init; }

    public required List<Ingredient> Ingredients { get; init; }

    public class Ingredient
    {
        public required Guid Oid { get; init; }

        /// <summary>
        /// The value that SampleDtoExtension copies into a target sample's conc array.
        /// </summary>
        public required double Concentration { get; init; }
        
        public required double Amount { get; init; }
    }
}
