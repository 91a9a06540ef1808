/*
 * Data holder for a prefilled component: base and product codes, density, RGB as one integer and
 * optional extra fields.
 */
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProPrefilledComponent
{
    public string? BaseCode { get; set; }
    public string? ProductCode { get; set; }
    public decimal Density { get; set; }
    public int Rgb { get; set; }
    public ICollection<PrismaProExtraField>? ExtraFields { get; set; }
}
