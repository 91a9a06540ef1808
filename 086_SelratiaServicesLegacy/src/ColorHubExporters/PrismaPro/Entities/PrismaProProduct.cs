/*
 * Data holder for a product: code, name, and optional collections of can sizes, bases and extra
 * fields.
 */
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProProduct
{
    public string? Code { get; set; }
    public string? Name { get; set; }
    public ICollection<PrismaProCanSize>? CanSizes { get; set; }
    public ICollection<PrismaProBase>? Bases { get; set; }
    public ICollection<PrismaProExtraField>? ExtraFields { get; set; }
}
