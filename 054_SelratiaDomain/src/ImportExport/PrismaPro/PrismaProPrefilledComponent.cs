/*
 * Describes a base within a product by its base code and product code, with a density, an RGB
 * integer and extra fields.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProPrefilledComponent : ModelBase
{
   public string BaseCode { get; set; }
   public string ProductCode { get; set; }
   public decimal Density { get; set; }
   public int Rgb { get; set; }
   public ICollection<PrismaProExtraField> ExtraFields { get; set; }
}
