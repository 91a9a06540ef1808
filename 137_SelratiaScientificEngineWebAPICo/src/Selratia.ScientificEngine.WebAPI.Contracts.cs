/*
 * Plain data shapes for a web API, with no logic of their own: ingredient amounts, ingredient
 * preview colours tied to an optional substrate region, small request bodies, and a per-category
 * count report for deleting an ingredient set. Members are init-only, and those marked required
 * must be set in the object initializer.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

#nullable enable

public record IngredientAmountDto
{
    public required Guid IngredientOid { get; init; }

    public required double PrintReadyAmount { get; init; }

    public required double BasicInkAmount { get; init; }

    public required double SolventAmount { get; init; }
}

/// <summary>
/// Odpowiedź API z listą kolorów składników dla regionu próbki + token
/// wersji dla optymistycznej współbieżności.
/// </summary>
public record IngredientPreviewColorsDto
{
    public Guid? SubstrateRegionId { get; init; }

    public required IReadOnlyList<IngredientPreviewColorDto> Colors { get; init; }

    /// <summary>
    /// Record equality compares this array by reference, so two otherwise identical instances with
    /// equal bytes are still unequal.
    /// </summary>
    public required byte[] RowVersion { get; init; }
}

public record IngredientPreviewColorDto
{
    public required Guid IngredientId { get; init; }

    public double? L { get; init; }

    public double? A { get; init; }

    public double? B { get; init; }

    public string? RgbHex { get; init; }

    public double? Concentration { get; init; }
}

/// <summary>
/// A null region is representable here, since the parameter is nullable.
/// </summary>
public record SetPreviewSubstrateRegionDto(Guid? SubstrateRegionId);

/// <summary>
/// The list is mutable and compared by reference in record equality.
/// </summary>
public record IngredientsCombinationDto(List<Guid> Ingredients);

public record IngredientSetDeletionReport
{
    public required Guid IngredientSetId { get; init; }

    public required string IngredientSetName { get; init; }

    /// <summary>
    /// Nested report; the integer counts beside it carry no range checks.
    /// </summary>
    public required OdCalibrationCleanupReport Cleanup { get; init; }

    public required int PublishedSubstrateAndThicknessCalibrationsDeleted { get; init; }

    public required int SubstrateAndThicknessCalibrationSlotsDeleted { get; init; }

    public required int OpticalDataCalibrationSlotsDeleted { get; init; }

    public required int CalculationStatesDeleted { get; init; }

    public required int CalibrationSamplesDeleted { get; init; }

    public required int IngredientsDeleted { get; init; }

    public required int OrphanSubstratesDeleted { get; init; }

    public required int OrphanThicknessConfigurationsDeleted { get; init; }
}
