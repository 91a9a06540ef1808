/*
 * A product identified by code and name, listing the can sizes it comes in, its bases and its
 * extra fields.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProProduct : ModelBase
{
   public string Code { get; set; }

   [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
   public string Name { get; set; }

   /// <summary>
   /// Each can size here also carries its own product code list and can data.
   /// </summary>
   public ICollection<PrismaProCanSize> CanSizes { get; set; }
   public ICollection<PrismaProBase> Bases { get; set; }

   [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
   public ICollection<PrismaProExtraField> ExtraFields { get; set; }
}
