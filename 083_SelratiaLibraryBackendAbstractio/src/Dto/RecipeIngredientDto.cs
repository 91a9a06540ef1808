/*
 * Mutable carrier for one recipe ingredient; both amounts are nullable, so either may be absent.
 */
using System;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class RecipeIngredientDto
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public string? ColorPreview { get; set; }

    public double? GravimetricContent { get; set; }

    public double? VolumetricContent { get; set; }
}
