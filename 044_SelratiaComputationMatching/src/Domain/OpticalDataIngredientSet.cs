/*
 * Describes the ingredient set passed to the optical-data calculation. Each ingredient carries its
 * optical data and the calibration samples it appears in. Substrates, engine settings, the
 * calibration titer and the default binder, white and black indices sit alongside the ingredients.
 * Ingredients that were skipped are listed with their warnings in SkippedIngredients.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Matching.Domain;

public class OpticalDataIngredientSet: IIngredientSet
{
    public required IList<Ingredient> OpticalDataIngredients { get; init; }
    
    #region Implementation of IIngredientSet

    public IEnumerable<IIngredientSet.IIngredient> Ingredients => this.OpticalDataIngredients;

    #endregion
    
    public required bool HasOpticalContact { get; init; }

    public required bool IsFibers { get; init; }

    public required double CalibrationTiter { get; init; }

    public required ScientificEngineModel ScientificEngineModel { get; init; }

    public required ScientificEngineFormat ScientificEngineFormat { get; init; }

    public required List<Substrate> Substrates { get; init; }

    public required IReadOnlyCollection<IngredientSkippedWarning> SkippedIngredients { get; init; }

    public required Config OpticalDataConfig { get; init; }

    /// <summary>
    /// Groups the default binder, white and black indices.
    /// </summary>
    public class Config
    {
        public required int DefaultBinderIndex { get; init; }

        public required int DefaultWhiteIndex { get; init; }

        public required int DefaultBlackIndex { get; init; }
    }

    public class Ingredient: IIngredientSet.IIngredient
    {
        public required Guid Oid { get; init; }

        public required string Name { get; init; }

        public required IIngredientSet.OpticalData OpticalData { get; init; }

        public required IngredientType IngredientType { get; init; }

        /// <summary>
        /// The samples whose measurements relate this ingredient's optical data to known
        /// concentrations.
        /// </summary>
        public required List<CalibrationSample> CalibrationSamples { get; init; }

        public required EffectType? Effect { get; init; }

        public required ColorGroup ColorGroup { get; init; }

        public required bool IsOpaqueBinder { get; init; }
    }

    /// <summary>
    /// Identifies a skipped ingredient by Oid and name together with the warning that explains why
    /// it was skipped.
    /// </summary>
    public record IngredientSkippedWarning(Guid IngredientOid, string Name, ColibriWarning ColibriWarning);
}
