/*
 * A single extra field, kept as a header string and a value string.
 */
using Selratia.Domain.Abstractions.Tracking;
using JetBrains.Annotations;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProExtraField : ModelBase
{
   [UsedImplicitly] public string ExtraFieldHeader { get; set; }

   public string ExtraFieldValue { get; set; }
}
