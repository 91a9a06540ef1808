/*
 * Extends the common ingredient view with its stored collections: expert key values, optical data
 * and viscosity rows come as read-only interfaces, and calibration samples come as concrete Sample
 * entities. The remaining members are nullable descriptive and pricing fields, except
 * CreationDate, whose DateTime type means it always holds a value.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

/// <summary>
/// <see cref="Ingredient"/>.
/// </summary>
public interface IReadOnlyIngredient : IReadOnlyCommonIngredient
{
    IReadOnlyCollection<IReadOnlyIngredientExpertKey> GetIngredientExpertKeys();
    IReadOnlyCollection<IReadOnlyOpticalData> GetOpticalDataList();
    IReadOnlyCollection<Sample> GetCalibrationSamples();
    IReadOnlyCollection<IReadOnlyViscosity> GetViscosityList();
    string? TradeName { get; }
    double? InkPasteConc { get; }
    decimal? GlobalPrice { get; }
    string? ColorIndex { get; }
    string? Memo { get; }
    string? LotNo { get; }
    int? TranslationCode { get; }
    double? Titer { get; }
    bool? Special { get; }
    DateTime CreationDate { get; }
    DateTime? ModificationDate { get; }
    bool? IsTransparent { get; }
    string? AliasName { get; }
}
