/*
 * One ingredient line of a sample's solid recipe, holding ingredient identity, concentrations,
 * viscosity, ink amounts and additions, price and concentration limits. Most values are nullable.
 * The Get...OrDefault helpers turn a missing value into a number, but the fallback differs from
 * helper to helper.
 */
using System;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQSolidRecipe
{
    /// <summary>
    /// Starts as Guid.Empty; nothing here sets it from a sample.
    /// </summary>
    public Guid SampleOid { get; set; } = Guid.Empty;

    public int Sequence { get; set; }

    public Guid IngredientOid { get; set; }

    public CQIngredientTypeEnum? IngredientType { get; set; }

    public string? IngredientName { get; set; }

    public double? Concentration { get; set; }

    public double? VolumetricContent { get; set; }

    public double? FormulationConcentration { get; set; }

    public double? FormulationConcentration1 { get; set; }

    public string? Supplier { get; set; }

    public CQEXPERTSYSTEM_RATINGEnum? ExpertRating { get; set; }

    public double? IngredientBindConc { get; set; }

    public double? IngredientConc { get; set; }
    
    public double? IngredientDensity { get; set; }
    
    public string? HyperLink { get; set; }

    public double? PhysicalSampleConcentration { get; set; }

    public double? Viscosity { get; set; }

    public double? SolvConc { get; set; }

    public double? InkConc { get; set; }

    public CQVISCOSITY_UNITEnum? Unit { get; set; }

    public double? HeavyInkViscosity { get; set; }

    public double? PrInkAmount { get; set; }

    public double? PrInkAddition { get; set; }

    public double? InkPasteConc { get; set; }

    public double? InkTechBinderConc { get; set; }

    public double? HeavyInkAmount { get; set; }

    public double? HeavyInkAddition { get; set; }

    public double? PasteInkAmount { get; set; }

    public double? PasteInkAddition { get; set; }

    public bool? IsFixed { get; set; }

    /// <summary>
    /// A null color group gives the enum's default value, so a missing group reads the same as that
    /// member.
    /// </summary>
    public PriteVioGroupEnum GetIngredientColorGroup() => IngredientColorGroup.GetValueOrDefault();

    /// <summary>
    /// Nullable
    /// </summary>
    public decimal? IngredientPrice { get; set; }

    public string? ColorIndex { get; set; }

    public string? ColorPreview { get; set; }

    /// <summary>
    /// Nullable
    /// </summary>
    public PriteVioGroupEnum? IngredientColorGroup { get; set; }

    /// <summary>
    /// Null gives NaN rather than 0, so any arithmetic on a missing viscosity yields NaN instead of
    /// a plausible number.
    /// </summary>
    public double GetHeavyInkViscosityOrDefault() => HeavyInkViscosity.GetValueOrDefault(double.NaN);

    /// <summary>
    /// Nullable
    /// </summary>
    public double? ConcentrationFactor { get; set; }
    public string? ProductCode { get; set; }
    public double? MinimumConcentration { get; set; }
    public double? MaximumConcentration { get; set; }
    public double? FixedConcentration { get; set; }

    /// <summary>
    /// Unlike the viscosity and binder helpers, a missing paste concentration gives 0, which adds
    /// nothing to sums.
    /// </summary>
    public double GetInkPasteConcOrDefault() => InkPasteConc.GetValueOrDefault();

    /// <summary>
    /// Null gives NaN, as it does for heavy ink viscosity.
    /// </summary>
    public double GetInkTechBinderConcOrDefault() => InkTechBinderConc.GetValueOrDefault(double.NaN);
    public string? LotNo { get; set; }
    public string? Comment { get; set; }

    public bool? FixFormulationConcentration { get; set; }
}
