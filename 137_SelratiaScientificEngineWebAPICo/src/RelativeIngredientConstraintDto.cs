/*
 * Constrains one ingredient relative to a baseline kind, with the allowed relative value given
 * through the IValueConstraint abstraction.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record RelativeIngredientConstraintDto
{
    public required Guid IngredientId { get; init; }
    public required RelativeConstraintBaselineType BaselineType { get; init; }
    public required IValueConstraint RelativeValueConstraint { get; init; }
}
