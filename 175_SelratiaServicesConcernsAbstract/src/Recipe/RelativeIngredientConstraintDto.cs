/*
 * Ties one ingredient, by id, to a value constraint relative to a baseline; each member must be
 * set in an initializer.
 */
using System;

namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record RelativeIngredientConstraintDto
{
    public required Guid IngredientId { get; init; }
    public required RelativeConstraintBaselineType BaselineType { get; init; }
    public required ValueConstraint RelativeValueConstraint { get; init; }
}
