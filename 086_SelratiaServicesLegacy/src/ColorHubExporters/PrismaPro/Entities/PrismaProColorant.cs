/*
 * Data holder for one colorant: code, name, density, RGB as a single integer, price per unit,
 * surcharge, kind, and an optional list of extra header/value fields.
 */
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProColorant
{
    public string? Code { get; set; }
    public string? Name { get; set; }
    public decimal Density { get; set; }
    public int Rgb { get; set; }
    public decimal PricePerUnit { get; set; }
    public decimal Surcharge { get; set; }
    public ColorantKind Kind { get; set; }
    public ICollection<PrismaProExtraField>? ExtraFields { get; set; }
}
