/*
 * One row of the ##1 formula table. Hash1RecipeWriter fills it from a recipe, sets Surcharge to 0
 * and FormulaKind to COLLECTION, and pads Colorants with empty entries up to the header's colorant
 * column count.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProFormula
{
    public FormulaKind FormulaKind { get; set; }
    public string? CollectionName { get; set; }
    public string? ProductCode { get; set; }
    public string? ColorName { get; set; }
    public double BasedOnCanSize { get; set; }
    public CanSizeUnit BasedOnUnit { get; set; }
    public string? BaseCode { get; set; }
    public ICollection<PrismaProIngredient>? Colorants { get; set; }
    public DateTime FormulaDate { get; set; }
    public double Surcharge { get; set; }
    public int Rgb { get; set; }
    public ICollection<PrismaProExtraField>? ExtraFields { get; set; }
}
