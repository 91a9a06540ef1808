/*
 * A can size that adds a flag, a list of product code strings and attached can data to the size
 * and unit it inherits.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProCanSize : PrismaProCanSizeAbstract
{
   public bool IsT { get; set; }

   [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
   public List<string> CanDataBinderProductCodeList { get; set; }

   public CanData CanData { get; set; }
}
