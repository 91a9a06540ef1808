/*
 * Data holder for a prefilled can: base and product codes, price per can, surcharge, fill
 * percentage and optional extra fields.
 */
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProPrefilledCan
{
    public string? BaseCode { get; set; }
    public string? ProductCode { get; set; }
    public decimal PricePerCan { get; set; }
    public decimal Surcharge { get; set; }
    public decimal FillPercentage { get; set; }
    public ICollection<PrismaProExtraField>? ExtraFields { get; set; }
}
