/*
 * One colour formula. It holds its kind, its collection name, the product codes it applies to, the
 * colour name and base code, a based-on amount with a can size unit, a date, a surcharge, an RGB
 * integer and extra fields.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProFormula : ModelBase
{
   public FormulaKind FormulaKind { get; set; }
   public string CollectionName { get; set; }

   [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
   public ICollection<string> ProductCodes { get; set; }

   public string ColorName { get; set; }
   public decimal BasedOnAmount { get; set; }
   public CanSizeUnit CanSizeUnit { get; set; }
   public string BaseCode { get; set; }
   /// <summary>
   /// Each entry names its colorant only by code string, so matching it to a colorant record is
   /// done through the colorant's Code.
   /// </summary>
   public ICollection<PrismaProColorantAmount> ColorantAmounts { get; set; }
   public System.DateTime FormulaDate { get; set; }
   public decimal Surcharge { get; set; }
   public int Rgb { get; set; }
   public ICollection<PrismaProExtraField> ExtraFields { get; set; }
}
