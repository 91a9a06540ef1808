/*
 * A tracked model holding a code, a name and a decimal factor.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProBase : ModelBase
{
   public string Code { get; set; }
   public string Name { get; set; }
   public decimal Factor { get; set; }
}
