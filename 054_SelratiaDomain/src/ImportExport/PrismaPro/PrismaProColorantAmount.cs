/*
 * Pairs a colorant code with the decimal amount of that colorant.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProColorantAmount : ModelBase
{
   public string ColorantCode { get; set; }
   public decimal ColorantAmount { get; set; }
}
