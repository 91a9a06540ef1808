using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

// Naming collision of properties with function parameters happens very often.
// Since we already have the types/parameters named with "Dto", we can simply use the same in the properties.
#pragma warning disable MA0100
public record CalibrationSampleDto
{
    /// <summary>
    /// Required, so System.Text.Json rejects a payload without it; Name and RowVersion carry no
    /// such check and may arrive null.
    /// </summary>
    public required Guid Id { get; init; }

    public string Name { get; init; }

    public required Guid IngredientSetId { get; init; }
    public required RecipeDto Recipe { get; init; }
    /// <summary>
    /// Interface-typed, so deserializing needs the concrete thickness type resolved from the
    /// payload.
    /// </summary>
    public required IThickness Thickness { get; init; }

    public required List<CalibrationSampleMeasurementDto> Measurements { get; init; }
    public required HashSet<string> Tags { get; init; }

    /// <summary>
    /// Opaque version stamp returned unchanged to the service; compared as raw bytes, never
    /// interpreted here.
    /// </summary>
    public byte[] RowVersion { get; init; }
}
