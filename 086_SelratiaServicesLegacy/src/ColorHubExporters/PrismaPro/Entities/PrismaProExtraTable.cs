/*
 * A named table in which each row is a collection of extra header/value fields.
 */
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProExtraTable
{
    public string? TableName { get; set; }
    public ICollection<ICollection<PrismaProExtraField>>? ExtraFieldsPerRow { get; set; }
}
