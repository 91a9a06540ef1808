/*
 * A tracked colorant record holding its kind, code and name, its density, an RGB integer, a price
 * per unit, a surcharge and a collection of header and value extra fields.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProColorant : ModelBase
{
   public ColorantKind Kind { get; set; }
   public string Code { get; set; }
   public string Name { get; set; }
   public decimal Density { get; set; }
   public int Rgb { get; set; }
   public decimal PricePerUnit { get; set; }
   public decimal Surcharge { get; set; }

   [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
   public ICollection<PrismaProExtraField> ExtraFields { get; set; }
}
