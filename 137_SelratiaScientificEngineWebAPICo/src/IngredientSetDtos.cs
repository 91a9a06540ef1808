/*
 * Immutable records for ink ingredient set data. A set holds its ingredients, and each ingredient
 * may hold a viscosity calibration series. Each calibration pairs an ingredient amount and a
 * solvent amount with a viscosity. The update record carries only the name and default thickness,
 * and the two constraint records implement IValueConstraint.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record InkIngredientSetDto
{
    public required Guid Id { get; init; }
    public required string Name { get; init; }
    public required Industry Industry { get; init; }
    public required double DefaultThickness { get; init; }
    public required IngredientSetType IngredientSetType { get; init; }
    public required List<IngredientDto> Ingredients { get; init; }
}

public record IngredientSetUpdateDto
{
    public required string Name { get; init; }
    public required double DefaultThickness { get; init; }
}

public record IngredientDto
{
    public required Guid Id { get; init; }
    public required string Name { get; init; }
    public required IngredientType Type { get; init; }
    public required double Density { get; init; }
    /// <summary>
    /// This property is not marked required, so object initializers may omit it, leaving it null.
    /// </summary>
    public ViscosityCalibrationSeriesDto ViscosityCalibrationSeries { get; init; }
}

public record ViscosityCalibrationSeriesDto
{
    public required List<ViscosityCalibrationDto> ViscosityCalibrations { get; init; }
}

public record ViscosityCalibrationDto
{
    public required double IngredientAmount { get; init; }
    public required double SolventAmount { get; init; }
    public required ViscosityDto Viscosity { get; init; }
}

public record RelativeRangeDto : IValueConstraint
{
    /// <summary>
    /// Either bound may be null, which leaves that side of the range unset.
    /// </summary>
    public double? LowerBound { get; init; }
    public double? UpperBound { get; init; }
}

public record RelativeValueDto : IValueConstraint
{
    public required double Value { get; init; }
}
